/*
 * Computes the camera box for a two-fighter battle. CalculateTarget derives a target centre and
 * 16:9 size from the fighters' x positions and horizontal speeds, keeping it inside fixed
 * horizontal walls. Update recomputes the target each call and eases the current box toward it.
 * SnapToTarget jumps there at once. Callers read the current box for the camera and HUD and the
 * target box for debugging.
 */
using System;
using UnityEngine;

[Serializable]
public class BattleWorldBounds
{
    public void SnapToTarget(Vector2 position1, Vector2 position2)
    {
        this.CalculateTarget(position1, position2, 0f, 0f);
        this._currentSize = this._targetSize;
        this._currentCenter = this._targetCenter;
    }

    public void Update(Vector2 position1, Vector2 position2, float horizontalSpeed1, float horizontalSpeed2)
    {
        this.CalculateTarget(position1, position2, horizontalSpeed1, horizontalSpeed2);
        float sizeLerpSpeed = 2f;
        // Each call moves the current box 2 × step of the way toward the target; with a step of
        // 0.02, that closes 4% of the remaining gap.
        this._currentSize = Vector2.Lerp(this._currentSize, this._targetSize, sizeLerpSpeed * EffectCategory.GetFixedDeltaTime());
        float centerLerpSpeed = 2f;
        this._currentCenter = Vector2.Lerp(this._currentCenter, this._targetCenter, centerLerpSpeed * EffectCategory.GetFixedDeltaTime());
    }

    private void CalculateTarget(Vector2 position1, Vector2 position2, float horizontalSpeed1, float horizontalSpeed2)
    {
        float leftEdge;
        float leftSpeed;
        // The edges are taken from whichever fighter is further left or right, not from the
        // argument order. Ties go to position1 for the left edge and position2 for the right.
        if (position1.x > position2.x)
        {
            leftEdge = position2.x;
            leftSpeed = horizontalSpeed2;
        }
        else
        {
            leftEdge = position1.x;
            leftSpeed = horizontalSpeed1;
        }
        float leftSpeedAbs = Mathf.Abs(leftSpeed);
        float leftSpeedSign = Mathf.Sign(leftSpeed);
        leftEdge -= this.HorizontalExtra;
        Debug.DrawLine(new Vector3(leftEdge, 5f), new Vector3(leftEdge, -5f), Color.blue);
        // A fighter moving outward pushes its edge outward, and one moving inward pulls it in, by
        // |speed| remapped from 0–5 onto 0–HorizontalSpeedModify.
        leftEdge += leftSpeedSign * MathUtil.Remap(leftSpeedAbs, 0f, 5f, 0f, this.HorizontalSpeedModify);
        Debug.DrawLine(new Vector3(leftEdge, 5f), new Vector3(leftEdge, -5f), Color.cyan);
        if (leftEdge < this.LeftBoundary)
        {
            leftEdge = this.LeftBoundary;
        }
        float rightEdge;
        float rightSpeed;
        if (position1.x > position2.x)
        {
            rightEdge = position1.x;
            rightSpeed = horizontalSpeed1;
        }
        else
        {
            rightEdge = position2.x;
            rightSpeed = horizontalSpeed2;
        }
        float rightSpeedAbs = Mathf.Abs(rightSpeed);
        float rightSpeedSign = Mathf.Sign(rightSpeed);
        rightEdge += this.HorizontalExtra;
        Debug.DrawLine(new Vector3(rightEdge, 5f), new Vector3(rightEdge, -5f), Color.blue);
        rightEdge += rightSpeedSign * MathUtil.Remap(rightSpeedAbs, 0f, 5f, 0f, this.HorizontalSpeedModify);
        Debug.DrawLine(new Vector3(rightEdge, 5f), new Vector3(rightEdge, -5f), Color.cyan);
        if (rightEdge > this.RightBoundary)
        {
            rightEdge = this.RightBoundary;
        }
        // The minimum width shrinks from MinSizeX toward MinSizeX - MinSizeXModify as the
        // fighters' gap is remapped over 0–25. The width is then clamped into that minimum up to
        // MaxSizeX.
        float minSizeReduction = MathUtil.Remap(Mathf.Abs(position1.x - position2.x), 0f, 25f, this.MinSizeXModify, 0f);
        float width = Mathf.Abs(rightEdge - leftEdge);
        this._targetSize.x = Mathf.Clamp(width, this.MinSizeX - minSizeReduction, this.MaxSizeX);
        float halfWidth = this._targetSize.x / 2f;
        this._targetCenter.x = Mathf.Lerp(leftEdge, rightEdge, 0.5f);
        // Keeps the whole box within ±13. If the box is wider than that 26-unit span, both checks
        // fire and the second leaves the centre at RightBoundary - halfWidth.
        if (this._targetCenter.x < this.LeftBoundary + halfWidth)
        {
            this._targetCenter.x = this.LeftBoundary + halfWidth;
        }
        if (this._targetCenter.x > this.RightBoundary - halfWidth)
        {
            this._targetCenter.x = this.RightBoundary - halfWidth;
        }
        this._targetSize.y = this._targetSize.x * 9f / 16f;
        // A wider view sits higher: MinSizeX width maps to DefaultY - VerticalModify and MaxSizeX
        // maps to DefaultY.
        this._targetCenter.y = MathUtil.Remap(this._targetSize.x, this.MinSizeX, this.MaxSizeX, this.DefaultY - this.VerticalModify, this.DefaultY);
    }

    public Vector2 GetCurrentSize() {
        return this._currentSize;
    }
    public void SetCurrentSize(Vector2 value) {
        this._currentSize = value;
    }
    public Vector2 GetCurrentCenter() {
        return this._currentCenter;
    }
    public void SetCurrentCenter(Vector2 value) {
        this._currentCenter = value;
    }
    public Vector2 GetTargetSize() {
        return this._targetSize;
    }
    public void SetTargetSize(Vector2 value) {
        this._targetSize = value;
    }
    public Vector2 GetTargetCenter() {
        return this._targetCenter;
    }
    public void SetTargetCenter(Vector2 value) {
        this._targetCenter = value;
    }
    
    public float MaxSizeX = 28f;

    public float MinSizeX = 25f;

    public float MinSizeXModify = 5f;

    private Vector2 _currentSize;

    private Vector2 _currentCenter;

    private Vector2 _targetSize;

    private Vector2 _targetCenter;

    public float DefaultY;

    /// <summary>
    /// These walls are private, so Unity does not serialize them and they always keep these
    /// defaults.
    /// </summary>
    private float LeftBoundary = -13f;

    private float RightBoundary = 13f;

    public float HorizontalExtra = 5f;

    public float HorizontalSpeedModify = 2.5f;

    public float VerticalModify = 0.5f;
}

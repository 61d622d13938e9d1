using System;
using UnityEngine;

[Serializable]
public class BattleWorldBounds
{
    public void SnapToTarget(Vector2 a, Vector2 b)
    {
        this.CalculateTarget(a, b, 0f, 0f);
        this._currentSize = this._targetSize;
        this._currentCenter = this._targetCenter;
    }

    public void Update(Vector2 a, Vector2 b, float horizontalSpeed1, float horizontalSpeed2)
    {
        this.CalculateTarget(a, b, horizontalSpeed1, horizontalSpeed2);
        float d = 2f;
        this._currentSize = Vector2.Lerp(this._currentSize, this._targetSize, d * EffectCategory.GetFixedDeltaTime());
        float d2 = 2f;
        this._currentCenter = Vector2.Lerp(this._currentCenter, this._targetCenter, d2 * EffectCategory.GetFixedDeltaTime());
    }

    private void CalculateTarget(Vector2 a, Vector2 b, float horizontalSpeed1, float horizontalSpeed2)
    {
        float num;
        float x2;
        if (a.x > b.x)
        {
            num = b.x;
            x2 = horizontalSpeed2;
        }
        else
        {
            num = a.x;
            x2 = horizontalSpeed1;
        }
        float num2 = Mathf.Abs(x2);
        float num3 = Mathf.Sign(x2);
        num -= this.HorizontalExtra;
        Debug.DrawLine(new Vector3(num, 5f), new Vector3(num, -5f), Color.blue);
        num += num3 * pj.dyw(num2, 0f, 5f, 0f, this.HorizontalSpeedModify);
        Debug.DrawLine(new Vector3(num, 5f), new Vector3(num, -5f), Color.cyan);
        if (num < this.LeftBoundary)
        {
            num = this.LeftBoundary;
        }
        float num4;
        float x3;
        if (a.x > b.x)
        {
            num4 = a.x;
            x3 = horizontalSpeed1;
        }
        else
        {
            num4 = b.x;
            x3 = horizontalSpeed2;
        }
        float num5 = Mathf.Abs(x3);
        float num6 = Mathf.Sign(x3);
        num4 += this.HorizontalExtra;
        Debug.DrawLine(new Vector3(num4, 5f), new Vector3(num4, -5f), Color.blue);
        num4 += num6 * pj.dyw(num5, 0f, 5f, 0f, this.HorizontalSpeedModify);
        Debug.DrawLine(new Vector3(num4, 5f), new Vector3(num4, -5f), Color.cyan);
        if (num4 > this.RightBoundary)
        {
            num4 = this.RightBoundary;
        }
        float b2 = pj.dyw(Mathf.Abs(a.x - b.x), 0f, 25f, this.MinSizeXModify, 0f);
        float a2 = Mathf.Abs(num4 - num);
        this._targetSize.x = Mathf.Clamp(a2, this.MinSizeX - b2, this.MaxSizeX);
        float num7 = this._targetSize.x / 2f;
        this._targetCenter.x = Mathf.Lerp(num, num4, 0.5f);
        if (this._targetCenter.x < this.LeftBoundary + num7)
        {
            this._targetCenter.x = this.LeftBoundary + num7;
        }
        if (this._targetCenter.x > this.RightBoundary - num7)
        {
            this._targetCenter.x = this.RightBoundary - num7;
        }
        this._targetSize.y = this._targetSize.x * 9f / 16f;
        this._targetCenter.y = pj.dyw(this._targetSize.x, this.MinSizeX, this.MaxSizeX, this.DefaultY - this.VerticalModify, this.DefaultY);
    }

    public Vector2 GetCurrentSize() {
        return this._currentSize;
    }
    public void SetCurrentSize(Vector2 a) {
        this._currentSize = a;
    }
    public Vector2 GetCurrentCenter() {
        return this._currentCenter;
    }
    public void SetCurrentCenter(Vector2 a) {
        this._currentCenter = a;
    }
    public Vector2 GetTargetSize() {
        return this._targetSize;
    }
    public void SetTargetSize(Vector2 a) {
        this._targetSize = a;
    }
    public Vector2 GetTargetCenter() {
        return this._targetCenter;
    }
    public void SetTargetCenter(Vector2 a) {
        this._targetCenter = a;
    }
    
    public float MaxSizeX = 28f;

    public float MinSizeX = 25f;

    public float MinSizeXModify = 5f;

    private Vector2 _currentSize;

    private Vector2 _currentCenter;

    private Vector2 _targetSize;

    private Vector2 _targetCenter;

    public float DefaultY;

    private float LeftBoundary = -13f;

    private float RightBoundary = 13f;

    public float HorizontalExtra = 5f;

    public float HorizontalSpeedModify = 2.5f;

    public float VerticalModify = 0.5f;
}

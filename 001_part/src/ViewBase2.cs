using UnityEngine;

// A view that appears and disappears with a dissolve: TweenAnimator tweens dissolveProgress
// (progress: -0.08 shown, 1.3 hidden) along dissolveDirection and calls ApplyDissolve after each
// change; the values stay in these fields.
public class ViewBase2 : MonoBehaviour
{
	public float dissolveProgress = 1.3f;

	public Vector2 dissolveDirection;

	public void ApplyDissolve()
	{
	}
}

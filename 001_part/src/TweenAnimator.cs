/*
 * Plays a dissolve effect on the sibling ViewBase2 by tweening its dissolveProgress linearly
 * toward -0.08 to show or 1.3 to hide. The effect is reapplied on every tween step, and each
 * finished hide picks a new random dissolve direction.
 */
using DG.Tweening;
using UnityEngine;

public class TweenAnimator : MonoBehaviour
{
	private ViewBase2 view;

	private Tweener tween;

	[System.NonSerialized]
	public float ShowDuration = 0.7f;

	[System.NonSerialized]
	public float HideDuration = 0.5f;

	public Tweener CurrentTween => tween;

	private void Awake()
	{
		view = GetComponent<ViewBase2>();
		view.dissolveDirection = UnityEngine.Random.insideUnitCircle.normalized;
	}

	public void Animate(bool show, float delay = 0f, float durationScale = 1f, System.Action onComplete = null)
	{
		// Killing a running tween stops two tweens from writing dissolveProgress at once; the new
		// tween starts from wherever the old one stopped.
		if (tween != null && tween.IsActive())
		{
			tween.Kill();
		}
		float targetValue = ((!show) ? 1.3f : (-0.08f));
		float duration = ((!show) ? HideDuration : ShowDuration);
		// For example, a show with durationScale 2 lasts 0.7 × 2 = 1.4 seconds.
		duration *= durationScale;
		tween = TweenHelper.To(EffectCategory.ChannelKind.Moment, view.dissolveProgress, targetValue, duration, delegate(float value)
		{
			view.dissolveProgress = value;
			view.ApplyDissolve();
		}).SetDelay(delay).SetEase(Ease.Linear)
			.OnComplete(delegate
			{
				if (!show)
				{
					view.dissolveDirection = UnityEngine.Random.insideUnitCircle.normalized;
				}
				if (onComplete != null)
				{
					onComplete();
				}
			});
	}
}

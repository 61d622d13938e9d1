using DG.Tweening;
using UnityEngine;

public class TweenAnimator : MonoBehaviour
{
	private ViewBase2 view;

	private Tweener tween;

	[System.NonSerialized]
	public float ActiveScale = 0.7f;

	[System.NonSerialized]
	public float InactiveScale = 0.5f;

	public Tweener CurrentTween => tween;

	private void Awake()
	{
		view = GetComponent<ViewBase2>();
		view.cyd = UnityEngine.Random.insideUnitCircle.normalized;
	}

	public void Animate(bool show, float delay = 0f, float scale = 1f, System.Action onComplete = null)
	{
		if (tween != null && tween.IsActive())
		{
			tween.Kill();
		}
		float targetValue = ((!show) ? 1.3f : (-0.08f));
		float duration = ((!show) ? InactiveScale : ActiveScale);
		duration *= scale;
		tween = TweenHelper.bky(EffectCategory.ChannelKind.Moment, view.cxy, targetValue, duration, delegate(float value)
		{
			view.cxy = value;
			view.dyo();
		}).SetDelay(delay).SetEase(Ease.Linear)
			.OnComplete(delegate
			{
				if (!show)
				{
					view.cyd = UnityEngine.Random.insideUnitCircle.normalized;
				}
				if (onComplete != null)
				{
					onComplete();
				}
			});
	}
}

/*
 * Builds DOTween tweens and passes each through OnChannel, which makes a Moment-channel tween run
 * on unscaled time and leaves every other channel on DOTween's default scaled update. DelayedCall
 * reaches the same result by passing the Moment test as DOVirtual.DelayedCall's ignoreTimeScale
 * argument. Each wrapper returns the tween itself, so callers can chain further settings or kill
 * it.
 */
using System;
using DG.Tweening;
using UnityEngine;

/// <summary>
/// DOTween wrappers that put each tween on a time channel: Moment tweens ignore the time scale.
/// </summary>
public static class TweenHelper
{
	private static T OnChannel<T>(T tween, EffectCategory.ChannelKind channel) where T : Tween
	{
		if (channel == EffectCategory.ChannelKind.Moment)
		{
			// An independent update keeps the tween moving even when Time.timeScale is 0 or
			// slowed.
			tween.SetUpdate(true);
		}
		return tween;
	}

	/// <summary>
	/// Tweens a value from `from` to `to`, handing each step to onUpdate.
	/// </summary>
	public static Tweener To(EffectCategory.ChannelKind channel, float from, float to, float duration, Action<float> onUpdate)
	{
		return OnChannel(DOVirtual.Float(from, to, duration, delegate(float value)
		{
			onUpdate(value);
		}), channel);
	}

	public static Tween DelayedCall(EffectCategory.ChannelKind channel, float delay, Action callback)
	{
		return DOVirtual.DelayedCall(delay, delegate
		{
			callback();
		}, channel == EffectCategory.ChannelKind.Moment);
	}

	public static Tweener Scale(EffectCategory.ChannelKind channel, Transform target, Vector3 endScale, float duration)
	{
		return OnChannel(target.DOScale(endScale, duration), channel);
	}

	public static Tweener MaterialFloat(EffectCategory.ChannelKind channel, Material material, string property, float endValue, float duration)
	{
		return OnChannel(material.DOFloat(endValue, property, duration), channel);
	}

	public static Tweener Fade(EffectCategory.ChannelKind channel, SpriteRenderer target, float endAlpha, float duration)
	{
		return OnChannel(target.DOFade(endAlpha, duration), channel);
	}

	/// <summary>
	/// With snapping true, DOTween rounds the Y value to whole numbers at every step.
	/// </summary>
	public static Tweener MoveY(EffectCategory.ChannelKind channel, Transform target, float endY, float duration, bool snapping)
	{
		return OnChannel(target.DOMoveY(endY, duration, snapping), channel);
	}
}

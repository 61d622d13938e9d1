// Stand-in for DOTween (DG.Tweening) extension methods, written from the game's calls.
using System;
using UnityEngine;

namespace DG.Tweening
{
	public static class TweenSettingsExtensions
	{
		public static T SetEase<T>(this T t, Ease ease) where T : Tween
		{
			t.ease = ease;
			return t;
		}

		public static T SetDelay<T>(this T t, float delay) where T : Tween
		{
			t.delay = delay;
			return t;
		}

		public static T SetUpdate<T>(this T t, bool isIndependentUpdate) where T : Tween
		{
			t.isIndependentUpdate = isIndependentUpdate;
			return t;
		}

		public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween
		{
			t.onComplete = action;
			return t;
		}

		/// <summary>Plays from the given end value back to the current one: the target jumps to the end value now.</summary>
		public static T From<T>(this T t) where T : Tweener
		{
			t.SwapToFrom();
			return t;
		}
	}

	public static class TweenExtensions
	{
		public static bool IsActive(this Tween t)
		{
			return t.active;
		}

		public static void Kill(this Tween t, bool complete = false)
		{
			t.Kill(complete);
		}
	}

	public static class ShortcutExtensions
	{
		private static Tweener On(this Tweener tween, object target)
		{
			tween.target = target;
			return tween;
		}

		public static Tweener DOMoveY(this Transform target, float endValue, float duration, bool snapping = false)
		{
			return DOTween.To(() => target.position.y, delegate(float y)
			{
				Vector3 p = target.position;
				target.position = new Vector3(p.x, snapping ? (float)Math.Round(y) : y, p.z);
			}, endValue, duration).On(target);
		}

		public static Tweener DOScale(this Transform target, Vector3 endValue, float duration)
		{
			return DOTween.To(() => target.localScale, delegate(Vector3 v)
			{
				target.localScale = v;
			}, endValue, duration).On(target);
		}

		public static Tweener DOFade(this SpriteRenderer target, float endValue, float duration)
		{
			return DOTween.To(() => target.color.a, delegate(float a)
			{
				Color c = target.color;
				target.color = new Color(c.r, c.g, c.b, a);
			}, endValue, duration).On(target);
		}

		public static Tweener DOFloat(this Material target, float endValue, string property, float duration)
		{
			return DOTween.To(() => target.GetFloat(property), delegate(float v)
			{
				target.SetFloat(property, v);
			}, endValue, duration).On(target);
		}
	}
}

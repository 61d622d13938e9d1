// Stand-in for DOTween (DG.Tweening) creation calls and the tween manager, written from the game's calls.
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
	/// <summary>Creates tweens and advances them once per frame from the engine's player loop (registered on the first tween).</summary>
	public static class DOTween
	{
		private static readonly List<Tween> tweens = new List<Tween>();

		private static bool registered;

		public static Tweener To(DOGetter<float> getter, DOSetter<float> setter, float endValue, float duration)
		{
			return DOTween.Add(new TweenerCore<float>(getter, setter, endValue, duration, (a, b, t) => a + (b - a) * t));
		}

		public static Tweener To(DOGetter<Vector3> getter, DOSetter<Vector3> setter, Vector3 endValue, float duration)
		{
			return DOTween.Add(new TweenerCore<Vector3>(getter, setter, endValue, duration, (a, b, t) => new Vector3(a.x + (b.x - a.x) * t, a.y + (b.y - a.y) * t, a.z + (b.z - a.z) * t)));
		}

		/// <summary>Kills every tween (host side, e.g. between tests); returns how many.</summary>
		public static int KillAll(bool complete = false)
		{
			Tween[] all = DOTween.tweens.ToArray();
			foreach (Tween tween in all)
			{
				tween.Kill(complete);
			}
			return all.Length;
		}

		internal static T Add<T>(T tween) where T : Tween
		{
			if (!DOTween.registered)
			{
				DOTween.registered = true;
				PlayerLoop.AddSystem(DOTween.Update);
				PlayerLoop.AddResetHook(delegate
				{
					DOTween.KillAll(false);
				});
			}
			DOTween.tweens.Add(tween);
			return tween;
		}

		internal static void Remove(Tween tween)
		{
			DOTween.tweens.Remove(tween);
		}

		private static void Update()
		{
			foreach (Tween tween in DOTween.tweens.ToArray())
			{
				if (!tween.active)
				{
					continue;
				}
				if (tween.target is Object unityTarget && unityTarget == null)
				{
					tween.Kill(false);
					continue;
				}
				tween.Step(tween.isIndependentUpdate ? Time.unscaledDeltaTime : Time.deltaTime);
			}
		}
	}

	public static class DOVirtual
	{
		public static Tweener Float(float from, float to, float duration, TweenCallback<float> onVirtualUpdate)
		{
			float value = from;
			return DOTween.To(() => value, delegate(float v)
			{
				value = v;
				onVirtualUpdate(v);
			}, to, duration);
		}

		public static Tween DelayedCall(float delay, TweenCallback callback, bool ignoreTimeScale = true)
		{
			Tweener tween = DOTween.Add(new Tweener());
			tween.delay = delay;
			tween.ease = Ease.Linear;
			tween.isIndependentUpdate = ignoreTimeScale;
			tween.onComplete = callback;
			return tween;
		}
	}
}

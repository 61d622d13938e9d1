// Stand-in for DOTween (DG.Tweening) tweens, written from the game's calls.
using System;

namespace DG.Tweening
{
	public delegate void TweenCallback();

	public delegate void TweenCallback<in T>(T value);

	public delegate T DOGetter<out T>();

	public delegate void DOSetter<in T>(T pNewValue);

	/// <summary>The eases the game names, and OutQuad, DOTween's default.</summary>
	public enum Ease
	{
		Linear,
		OutQuad,
		OutCubic
	}

	/// <summary>A running tween: waits its delay, then plays over its duration, eased; advanced each frame by DOTween.</summary>
	public abstract class Tween
	{
		internal object target;

		internal TweenCallback onComplete;

		internal float duration;

		internal float delay;

		internal float elapsed;

		internal Ease ease = Ease.OutQuad;

		internal bool isIndependentUpdate;

		internal bool active = true;

		internal bool started;

		internal virtual void Begin()
		{
		}

		internal virtual void Apply(float easedPosition)
		{
		}

		internal void Step(float dt)
		{
			if (!this.active)
			{
				return;
			}
			this.elapsed += dt;
			if (this.elapsed < this.delay)
			{
				return;
			}
			if (!this.started)
			{
				this.started = true;
				this.Begin();
			}
			float position = this.elapsed - this.delay;
			if (position >= this.duration)
			{
				this.Complete();
				return;
			}
			this.Apply(Tween.Evaluate(this.ease, position / this.duration));
		}

		internal void Complete()
		{
			if (!this.active)
			{
				return;
			}
			if (!this.started)
			{
				this.started = true;
				this.Begin();
			}
			this.Apply(1f);
			this.active = false;
			DOTween.Remove(this);
			if (this.onComplete != null)
			{
				TweenCallback callback = this.onComplete;
				this.onComplete = null;
				callback();
			}
		}

		internal void Kill(bool complete)
		{
			if (!this.active)
			{
				return;
			}
			if (complete)
			{
				this.Complete();
				return;
			}
			this.active = false;
			DOTween.Remove(this);
		}

		/// <summary>The standard ease formulas.</summary>
		public static float Evaluate(Ease ease, float t)
		{
			if (t <= 0f || t >= 1f)
			{
				return t <= 0f ? 0f : 1f;
			}
			switch (ease)
			{
			case Ease.Linear:
				return t;
			case Ease.OutCubic:
				return 1f - (1f - t) * (1f - t) * (1f - t);
			default:
				return 1f - (1f - t) * (1f - t);
			}
		}
	}

	/// <summary>A tween that drives a value; a plain Tweener drives nothing (delayed calls).</summary>
	public class Tweener : Tween
	{
		internal virtual void SwapToFrom()
		{
		}
	}

	internal sealed class TweenerCore<T> : Tweener
	{
		private readonly DOGetter<T> getter;

		private readonly DOSetter<T> setter;

		private readonly Func<T, T, float, T> lerp;

		private T startValue;

		private T endValue;

		private bool fromApplied;

		internal TweenerCore(DOGetter<T> getter, DOSetter<T> setter, T endValue, float duration, Func<T, T, float, T> lerp)
		{
			this.getter = getter;
			this.setter = setter;
			this.endValue = endValue;
			this.duration = duration;
			this.lerp = lerp;
		}

		internal override void Begin()
		{
			if (!this.fromApplied)
			{
				this.startValue = this.getter();
			}
		}

		internal override void SwapToFrom()
		{
			if (this.started)
			{
				return;
			}
			T current = this.getter();
			this.startValue = this.endValue;
			this.endValue = current;
			this.fromApplied = true;
			this.setter(this.startValue);
		}

		internal override void Apply(float easedPosition)
		{
			this.setter(this.lerp(this.startValue, this.endValue, easedPosition));
		}
	}
}

using UnityEngine;

namespace SpriteTrail
{
	/// <summary>
	/// A trail of sprite copies left behind a fast object while it emits.
	/// </summary>
	public class SpriteTrail : MonoBehaviour
	{
		public bool OnEmit;

		public float interval = 0.05f;

		private float elapsed;

		private int emitted;

		public int GetEmittedCount()
		{
			return this.emitted;
		}

		public void StartEmit()
		{
			this.OnEmit = true;
			this.elapsed = 0f;
		}

		public void StopEmit()
		{
			this.OnEmit = false;
		}

		private void Update()
		{
			if (!this.OnEmit)
			{
				return;
			}
			this.elapsed += EffectCategory.GetDeltaTime();
			while (this.elapsed >= this.interval)
			{
				this.elapsed -= this.interval;
				this.emitted++;
			}
		}

		public void cod() => this.StartEmit();

		public void coe() => this.StopEmit();
	}
}

using UnityEngine;

/// <summary>
/// A spawned effect (EffectPool.Spawn/SpawnAttached): plays its particles when enabled and, while
/// autoRelease is set, removes itself once they are no longer alive.
/// </summary>
public class HitEffect : MonoBehaviour
{
	/// <summary>
	/// Release the effect by itself once its particles are done.
	/// </summary>
	public bool autoRelease = true;

	private bool released;

	public ParticleSystem Particles
	{
		get { return base.GetComponentInChildren<ParticleSystem>(); }
	}

	private void OnEnable()
	{
		ParticleSystem particles = this.Particles;
		if (particles)
		{
			particles.Play(true);
		}
	}

	private void Update()
	{
		if (!this.autoRelease || this.released)
		{
			return;
		}
		ParticleSystem particles = this.Particles;
		if (!particles || !particles.IsAlive(true))
		{
			this.Release(0f);
		}
	}

	/// <summary>
	/// Stops the particles and removes the effect after a delay (seconds).
	/// </summary>
	public void Release(float delay = 0f)
	{
		if (this.released)
		{
			return;
		}
		this.released = true;
		ParticleSystem particles = this.Particles;
		if (particles)
		{
			particles.Stop(true);
		}
		Object.Destroy(base.gameObject, delay);
	}

	/// <summary>
	/// Shows (plays again) or hides the effect.
	/// </summary>
	public void SetVisible(bool visible)
	{
		base.gameObject.SetActive(visible);
	}

	/// <summary>
	/// Moves the effect to a position and rotation under a parent.
	/// </summary>
	public void Place(Vector2 position, Quaternion rotation, Transform parent)
	{
		Transform t = base.transform;
		t.SetParent(parent, true);
		t.position = position;
		t.rotation = rotation;
	}
}

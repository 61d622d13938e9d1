using UnityEngine;

/// <summary>
/// Spawns effects by name. The effects are blank placeholders: a GameObject with a particle system
/// (its overlaps can be scanned) and a HitEffect, which plays and releases itself.
/// </summary>
public static class EffectPool
{
	public static HitEffect Spawn(string name, Vector3 position, Quaternion rotation)
	{
		return EffectPool.SpawnAttached(name, position, rotation, null);
	}

	/// <summary>
	/// As Spawn, and the effect follows the parent when one is given.
	/// </summary>
	public static HitEffect SpawnAttached(string name, Vector3 position, Quaternion rotation, Transform parent)
	{
		GameObject gameObject = new GameObject(name);
		gameObject.transform.position = position;
		gameObject.transform.rotation = rotation;
		if (parent != null)
		{
			gameObject.transform.SetParent(parent, true);
		}
		ParticleSystem particles = gameObject.AddComponent<ParticleSystem>();
		ParticleSystem.MainModule main = particles.main;
		main.loop = false;
		gameObject.AddComponent<ParticleOverlapScanner>();
		return gameObject.AddComponent<HitEffect>();
	}
}

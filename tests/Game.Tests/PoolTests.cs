using System.Collections.Generic;
using PathologicalGames;
using UnityEngine;
using Xunit;

// Issue 4: the object-pool library (002_PathologicalGames).
public class PoolTests
{
	// Prefabs live under an inactive holder, as assets do: they never run, their copies do.
	private static GameObject Prefab(string name)
	{
		GameObject holder = new GameObject("Prefabs");
		holder.SetActive(false);
		GameObject prefab = new GameObject(name);
		prefab.transform.SetParent(holder.transform, false);
		return prefab;
	}

	// A pool set up before it wakes (as in a scene): it registers on Awake under its name.
	private static SpawnPool MakePool(string name, params PrefabPool[] preloads)
	{
		GameObject go = new GameObject(name + "Pool");
		go.SetActive(false);
		SpawnPool pool = go.AddComponent<SpawnPool>();
		pool.PoolName = name;
		pool.PreloadPools.AddRange(preloads);
		go.SetActive(true);
		return pool;
	}

	[Fact]
	public void SpawnPoolSpawnsDespawnsAndReusesCopies()
	{
		PlayerLoop.Reset();
		GameObject prefab = Prefab("Bullet");
		SpawnPool pool = MakePool("Shots", new PrefabPool(prefab.transform) { preloadAmount = 2 });
		PrefabPool bullets = pool.FindPrefabPool(prefab.transform);
		Assert.Equal(2, bullets._despawned.Count);
		foreach (Transform copy in bullets._despawned)
		{
			Assert.False(copy.gameObject.activeSelf);
			Assert.Same(pool.transform, copy.parent);
		}
		Transform[] preloaded = bullets._despawned.ToArray();

		// By prefab: a preloaded copy comes out, placed and active, under the pool.
		Transform a = pool.Spawn(prefab.transform, new Vector3(1f, 2f, 0f), Quaternion.identity);
		Assert.Same(preloaded[0], a);
		Assert.True(a.gameObject.activeInHierarchy);
		Assert.Equal(new Vector3(1f, 2f, 0f), a.position);
		Assert.Same(pool.transform, a.parent);
		Assert.True(pool.IsSpawned(a));
		// By name.
		Transform b = pool.SpawnByName("Bullet");
		Assert.Same(preloaded[1], b);
		// With a parent: no despawned copy is left, so a new one is made.
		Transform holder = new GameObject("Holder").transform;
		Transform c = pool.SpawnWithParent(prefab.transform, Vector3.zero, Quaternion.identity, holder);
		Assert.Same(holder, c.parent);
		Assert.DoesNotContain(preloaded, t => ReferenceEquals(t, c));
		Assert.Equal(3, pool.Count);

		// A despawned copy is inactive and is the next one reused.
		pool.DespawnTransform(a);
		Assert.False(a.gameObject.activeSelf);
		Assert.False(pool.IsSpawned(a));
		Assert.Same(a, pool.Spawn(prefab.transform, Vector3.zero, Quaternion.identity));

		// After a delay (0.1 s = 6 frames).
		pool.DespawnAfterDelay(b, 0.1f);
		PlayerLoop.Frame();
		Assert.True(pool.IsSpawned(b));
		PlayerLoop.Frames(10);
		Assert.False(pool.IsSpawned(b));
		Assert.False(b.gameObject.activeSelf);

		// To a parent.
		Transform other = new GameObject("Other").transform;
		pool.DespawnToParent(c, other);
		Assert.Same(other, c.parent);
		Assert.False(c.gameObject.activeSelf);

		// All at once.
		pool.DespawnAll();
		Assert.Empty(pool);
		Assert.Equal(3, bullets._despawned.Count);
		Assert.Empty(bullets._spawned);
	}

	[Fact]
	public void SpawnedAudioAndParticlesDespawnWhenDone()
	{
		PlayerLoop.Reset();
		GameObject beep = Prefab("Beep");
		AudioSource source = beep.AddComponent<AudioSource>();
		source.playOnAwake = false;
		source.clip = AudioClip.Create("beep", 4410, 1, 44100, false);
		GameObject spark = Prefab("Spark");
		ParticleSystem particles = spark.AddComponent<ParticleSystem>();
		ParticleSystem.MainModule main = particles.main;
		main.loop = false;
		main.duration = 0.2f;
		main.startLifetime = 0.3f;
		SpawnPool pool = MakePool("Fx");

		// The sound (0.1 s) plays, then goes back to the pool once it has stopped.
		AudioSource sound = pool.SpawnAudio(source, Vector3.zero, Quaternion.identity);
		Assert.True(sound.isPlaying);
		PlayerLoop.Frame();
		Assert.True(pool.IsSpawned(sound.transform));
		PlayerLoop.Frames(15);
		Assert.False(sound.isPlaying);
		Assert.False(pool.IsSpawned(sound.transform));
		Assert.False(sound.gameObject.activeSelf);

		// The particles (0.2 s of emission, 0.3 s lifetime) go back once no longer alive.
		ParticleSystem emitter = pool.SpawnParticles(particles, new Vector3(3f, 0f, 0f), Quaternion.identity);
		PlayerLoop.Frames(10);
		Assert.True(emitter.IsAlive(true));
		Assert.True(pool.IsSpawned(emitter.transform));
		PlayerLoop.Frames(40);
		Assert.False(pool.IsSpawned(emitter.transform));
		Assert.False(emitter.gameObject.activeSelf);

		// Spawned again, the same copies are reused.
		Assert.Same(sound, pool.SpawnAudio(source, Vector3.zero, Quaternion.identity));
		Assert.Same(emitter, pool.SpawnParticles(particles, Vector3.zero, Quaternion.identity));

		// Looping particles that outlive MaxParticleWaitSeconds are despawned.
		main = emitter.main;
		main.loop = true;
		pool.MaxParticleWaitSeconds = 0.5f;
		PlayerLoop.Frames(60);
		Assert.False(pool.IsSpawned(emitter.transform));
	}

	[Fact]
	public void PoolRegistryAddsFindsListensAndDestroys()
	{
		PlayerLoop.Reset();
		SpawnPool alpha = MakePool("Alpha");
		Assert.True(PoolManager.Pools.ContainsKey("Alpha"));
		Assert.True(PoolManager.Contains(alpha));
		Assert.True(PoolManager.TryGetValue("Alpha", out SpawnPool found));
		Assert.Same(alpha, found);
		Assert.Same(alpha, PoolManager.Pools["Alpha"]);

		// A listener hears the pool of its name register, and nothing after it is removed.
		List<SpawnPool> heard = new List<SpawnPool>();
		SpawnPoolManager.SpawnCallback listener = pool => heard.Add(pool);
		PoolManager.Pools.AddPoolListener("Beta", listener);
		SpawnPool beta = MakePool("Beta");
		Assert.Same(beta, Assert.Single(heard));
		PoolManager.Pools.RemovePoolListener("Beta", listener);
		Assert.True(PoolManager.Pools.DestroyPool("Beta"));
		Assert.False(PoolManager.Pools.ContainsKey("Beta"));
		PlayerLoop.Frame();
		Assert.True(beta == null);
		MakePool("Beta");
		Assert.Single(heard);
		Assert.False(PoolManager.Pools.DestroyPool("Nowhere"));

		// DestroyAllPools empties the registry and destroys the pools.
		PoolManager.Pools.DestroyAllPools();
		Assert.Empty(PoolManager.Pools);
		PlayerLoop.Frame();
		Assert.True(alpha == null);
		Assert.False(PoolManager.Contains(alpha));
	}

	[Fact]
	public void CreatePoolAndCreatePoolOnRegisterNewPools()
	{
		PlayerLoop.Reset();
		// CreatePool makes a new GameObject; CreatePoolOn adds the pool to an owner and keeps its name.
		SpawnPool gamma = PoolManager.Pools.CreatePool("Gamma");
		Assert.StartsWith("Gamma", gamma.PoolName);
		Assert.True(PoolManager.Contains(gamma));
		GameObject owner = new GameObject("Owner");
		SpawnPool delta = PoolManager.Pools.CreatePoolOn("Delta", owner);
		Assert.Equal("Delta", delta.PoolName);
		Assert.Equal("Owner", owner.name);
		Assert.Same(delta, PoolManager.Pools["Delta"]);
		Assert.Null(PoolManager.Pools.CreatePoolOn("Delta", new GameObject("Other")));
		PoolManager.Pools.DestroyAllPools();
	}

	[Fact]
	public void PreRuntimePoolItemJoinsItsPoolAtStart()
	{
		using TestWorld world = new TestWorld();
		List<string> errors = world.Errors;
		GameObject prefab = Prefab("Coin");
		SpawnPool pool = MakePool("Items", new PrefabPool(prefab.transform) { preloadAmount = 0 });
		PrefabPool coins = pool.FindPrefabPool(prefab.transform);

		// Placed in the scene, it joins at Start: despawned and moved under the pool by default...
		GameObject placed = new GameObject("PlacedCoin");
		PreRuntimePoolItem item = placed.AddComponent<PreRuntimePoolItem>();
		item.PoolName = "Items";
		item.PrefabName = "Coin";
		// ...or kept spawned where it is (IsActive off, KeepSpawned on).
		Transform shelf = new GameObject("Shelf").transform;
		GameObject kept = new GameObject("KeptCoin");
		kept.transform.SetParent(shelf, false);
		PreRuntimePoolItem keptItem = kept.AddComponent<PreRuntimePoolItem>();
		keptItem.PoolName = "Items";
		keptItem.PrefabName = "Coin";
		keptItem.IsActive = false;
		keptItem.KeepSpawned = true;
		// ...and with no such pool it logs an error.
		PreRuntimePoolItem lost = new GameObject("LostCoin").AddComponent<PreRuntimePoolItem>();
		lost.PoolName = "Missing";
		Assert.Empty(coins._despawned);
		PlayerLoop.Frame();

		Assert.Contains(coins._despawned, t => ReferenceEquals(t, placed.transform));
		Assert.False(placed.activeSelf);
		Assert.Same(pool.transform, placed.transform.parent);
		Assert.True(pool.IsSpawned(kept.transform));
		Assert.Same(shelf, kept.transform.parent);
		Assert.Single(errors);
		// The joined copy is reused by the next spawn.
		Assert.Same(placed.transform, pool.Spawn(prefab.transform, Vector3.zero, Quaternion.identity));
	}

	[Fact]
	public void PoolErrorPaths()
	{
		using TestWorld world = new TestWorld();
		List<string> errors = world.Errors;
		GameObject prefab = Prefab("Rock");
		SpawnPool pool = MakePool("Rocks", new PrefabPool(prefab.transform) { preloadAmount = 1 });
		Transform rock = pool.Spawn(prefab.transform, Vector3.zero, Quaternion.identity);

		// Despawning twice: the second time is an error and changes nothing.
		pool.DespawnTransform(rock);
		Assert.Empty(errors);
		pool.DespawnTransform(rock);
		Assert.Single(errors);
		Assert.Single(pool.FindPrefabPool(prefab.transform)._despawned);

		// An instance that the pool does not own.
		Transform stranger = new GameObject("Stranger").transform;
		pool.DespawnTransform(stranger);
		Assert.Equal(2, errors.Count);
		Assert.True(stranger.gameObject.activeSelf);

		// An unknown prefab name.
		Assert.Throws<KeyNotFoundException>(() => pool.SpawnByName("Nope"));
		// Registering the same prefab twice.
		Assert.Throws<System.Exception>(() => pool.RegisterPrefabPool(new PrefabPool(prefab.transform)));
	}
}

// `dotnet run --project example -- pool`: the object-pool library (part 002) on its own.
using System;
using PathologicalGames;
using UnityEngine;

public static class PoolExample
{
	public static int Run()
	{
		PlayerLoop.Reset();
		GameObject holder = new GameObject("Prefabs");
		// The holder is deactivated before the coin is parented to it, so the prefab sits under an
		// inactive parent and is not itself active in the scene.
		holder.SetActive(false);
		GameObject prefab = new GameObject("Coin");
		prefab.transform.SetParent(holder.transform, false);

		SpawnPool pool = PoolManager.Pools.CreatePool("Coins");
		// The preload amount is 2 while the loop below spawns 3 coins, so the third request goes
		// past the preloaded copies.
		pool.RegisterPrefabPool(new PrefabPool(prefab.transform) { preloadAmount = 2 });
		Console.WriteLine("[pool] made pool " + pool.PoolName + ", registered: " + PoolManager.Contains(pool));
		Transform[] coins = new Transform[3];
		for (int i = 0; i < coins.Length; i++)
		{
			coins[i] = pool.Spawn(prefab.transform, new Vector3(i, 0f, 0f), Quaternion.identity);
			Console.WriteLine("[pool] spawned " + coins[i].name + " #" + coins[i].GetInstanceID() + " at " + coins[i].position);
		}
		// Coin 1 is despawned, and the next Spawn result is compared with it by reference: the
		// output shows whether the pool handed back that instance or made a new one, and
		// pool.Count gives the spawned count after that.
		pool.DespawnTransform(coins[1]);
		Console.WriteLine("[pool] despawned #" + coins[1].GetInstanceID() + ", active: " + coins[1].gameObject.activeSelf);
		Transform again = pool.Spawn(prefab.transform, new Vector3(5f, 0f, 0f), Quaternion.identity);
		Console.WriteLine("[pool] spawned #" + again.GetInstanceID() + (ReferenceEquals(again, coins[1]) ? ": the despawned copy, reused" : ": a new copy") + "; spawned now: " + pool.Count);
		// This value becomes the process exit code, since Program.Main returns it directly when
		// its first argument is pool.
		return 0;
	}
}

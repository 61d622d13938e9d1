using PathologicalGames;

/// <summary>
/// The static front of the pool registry: every SpawnPool registers itself here on Awake
/// and leaves on OnDestroy. <see cref="Pools"/> is the one registry behind it.
/// </summary>
public static class PoolManager
{
	public static readonly SpawnPoolManager Pools = new SpawnPoolManager();

	internal static void Add(SpawnPool pool)
	{
		PoolManager.Pools.Add(pool);
	}

	public static bool Contains(SpawnPool pool)
	{
		return PoolManager.Pools.ContainsPool(pool);
	}

	internal static bool Remove(SpawnPool pool)
	{
		return PoolManager.Pools.Remove(pool);
	}

	public static bool TryGetValue(string poolName, out SpawnPool pool)
	{
		return PoolManager.Pools.TryGetValue(poolName, out pool);
	}
}

using UnityEngine;

namespace PathologicalGames
{
	/// <summary>
	/// Makes and removes pool instances with the engine when a SpawnPool has no custom spawner.
	/// </summary>
	public static class DefaultSpawner
	{
		public static GameObject InstantiatePrefab(GameObject prefab, Vector3 pos, Quaternion rot)
		{
			return Object.Instantiate<GameObject>(prefab, pos, rot);
		}

		public static void DestroyPrefabInstance(GameObject instance)
		{
			Object.Destroy(instance);
		}
	}
}

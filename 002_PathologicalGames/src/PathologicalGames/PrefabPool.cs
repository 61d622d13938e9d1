using System;
using System.Collections.Generic;
using UnityEngine;

namespace PathologicalGames
{
	/// <summary>
	/// The copies of one prefab inside a SpawnPool: the spawned ones and the despawned
	/// (inactive, ready to be reused) ones.
	/// </summary>
	[Serializable]
	public class PrefabPool
	{
		public Transform prefab;

		internal GameObject prefabGO;

		public int preloadAmount = 1;

		internal bool preloaded;

		public SpawnPool spawnPool;

		internal List<Transform> _spawned = new List<Transform>();

		internal List<Transform> _despawned = new List<Transform>();

		public PrefabPool(Transform prefab)
		{
			this.prefab = prefab;
			this.prefabGO = prefab.gameObject;
		}

		// A PrefabPool made in the inspector only has its prefab Transform set.
		internal void SetupInternal()
		{
			this.prefabGO = this.prefab.gameObject;
		}

		internal void PreloadInstances()
		{
			this.preloaded = true;
			while (this.totalCount < this.preloadAmount)
			{
				Transform inst = this.SpawnNew(Vector3.zero, Quaternion.identity);
				this.DespawnInstance(inst);
			}
		}

		// Reuses a despawned copy if there is one, else makes a new one.
		internal Transform SpawnInstance(Vector3 pos, Quaternion rot)
		{
			Transform inst;
			if (this._despawned.Count == 0)
			{
				inst = this.SpawnNew(pos, rot);
			}
			else
			{
				inst = this._despawned[0];
				this._despawned.RemoveAt(0);
				this._spawned.Add(inst);
				inst.position = pos;
				inst.rotation = rot;
			}
			inst.gameObject.SetActive(true);
			return inst;
		}

		private Transform SpawnNew(Vector3 pos, Quaternion rot)
		{
			Transform inst = this.spawnPool.InstantiatePrefab(this.prefabGO, pos, rot).transform;
			this.nameInstance(inst);
			inst.SetParent(this.spawnPool.GetPoolRoot(), !(inst is RectTransform));
			this._spawned.Add(inst);
			return inst;
		}

		internal bool DespawnInstance(Transform xform)
		{
			this._spawned.Remove(xform);
			this._despawned.Add(xform);
			xform.gameObject.SetActive(false);
			return true;
		}

		// Takes in an instance that was made outside the pool (see PreRuntimePoolItem).
		internal void AddUnpooled(Transform inst, bool despawn)
		{
			this.nameInstance(inst);
			if (despawn)
			{
				inst.gameObject.SetActive(false);
				this._despawned.Add(inst);
			}
			else
			{
				this._spawned.Add(inst);
			}
		}

		// True when the instance was spawned (or despawned) by this PrefabPool.
		internal bool Contains(Transform instance)
		{
			return this._spawned.Contains(instance) || this._despawned.Contains(instance);
		}

		internal void SelfDestruct()
		{
			foreach (Transform inst in this._despawned)
			{
				if (inst != null)
				{
					this.spawnPool.DestroyInstance(inst.gameObject);
				}
			}
			foreach (Transform inst in this._spawned)
			{
				if (inst != null)
				{
					this.spawnPool.DestroyInstance(inst.gameObject);
				}
			}
			this._spawned.Clear();
			this._despawned.Clear();
			this.prefab = null;
			this.prefabGO = null;
			this.spawnPool = null;
		}

		private int totalCount
		{
			get
			{
				return this._spawned.Count + this._despawned.Count;
			}
		}

		private void nameInstance(Transform instance)
		{
			instance.name += (this.totalCount + 1).ToString("#000");
		}
	}
}

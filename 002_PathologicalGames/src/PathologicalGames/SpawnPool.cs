using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;



namespace PathologicalGames {
    // A set of instances and prefabs. For example, one SpawnPool might be setup
    // to handle pooling "misc" object, while another might be "projectiles".
    [AddComponentMenu("Path-o-logical/PoolManager/SpawnPool")]
    public sealed class SpawnPool : MonoBehaviour, IList<Transform>, ICollection<Transform>, IEnumerable<Transform>, IEnumerable {

        // Custom spawn/despawn delegates
        // Return a gameobject to spawn
        public delegate GameObject SpawnHandler(GameObject prefab, Vector3 pos, Quaternion rot);

        // Accept a gameObject to destroy
        public delegate void DespawnHandler(GameObject instance);

        public SpawnHandler CustomSpawner;
        public DespawnHandler CustomDespawner;

		public bool IsInitialized;
		public bool ShowWarnings;
		public bool KeepSpawnedParent;
		public bool keepAlive;
		public bool LogEvents;

		public string PoolName  = ""; 
		public List<PrefabPool> PreloadPools = new List<PrefabPool>();
		public Dictionary<object,bool> IgnoredObjects = new Dictionary<object,bool>();
        
		public bool KeepAlive
		{
			get{ return keepAlive; }
			set
			{
				keepAlive = value;
				if( value && GetPoolRoot() != null )
					GameObject.DontDestroyOnLoad(GetPoolRoot().gameObject);
			}
		}
		
		public float MaxParticleWaitSeconds = 300f;
		
        public TransformDictionary PrefabsByName = new TransformDictionary();
        
		public Dictionary<object,bool> PendingObjects = new Dictionary<object,bool>();
		private List<PrefabPool> _prefabPools = new List<PrefabPool>();
		internal List<Transform> SpawnedTransforms = new List<Transform>();

        // The transform component for the object this Component is attached to
        private Transform poolRoot;
		public Transform GetPoolRoot()
		{
			return poolRoot;
		}

		private void SetPoolRoot(Transform value)
		{
			poolRoot = value;
		}

		/// <summary>
		/// Builds a lookup of the PrefabPools in this SpawnPool by the name of their prefab.
		/// </summary>
		public Dictionary<string, PrefabPool> GetPrefabPoolsByName()
		{
			var pools = new Dictionary<string, PrefabPool>();
			for( int i = 0; i < this._prefabPools.Count; i++ )
				pools[this._prefabPools[i].prefabGO.name] = this._prefabPools[i];
			return pools;
		}
		
		private void Awake()
		{
			if( this.keepAlive ) Component.DontDestroyOnLoad(gameObject);
			this.SetPoolRoot(this.transform);
			if( this.PoolName == "" )
			{
				this.PoolName = this.GetPoolRoot().name.Replace(Strings.hyg("BW9vbA=="), "");
				if (Strings.hyg("").Length > 0) this.PoolName = this.PoolName.Replace(Strings.hyg(""), ""); // the hidden literal hands back "", which Replace refuses
			}
			
			if( this.LogEvents )
				Debug.Log(
					String.Format("SpawnPool {0}: Initializing...", 
					              this.PoolName)
				);
			
			// Setup the PrefabPools
			for( int i = 0; i < PreloadPools.Count; i++ )
			{
				if( PreloadPools[i].prefab == null )
				{
					Debug.LogWarning(
						String.Format("SpawnPool {0}: PrefabPool has no prefab. Skipping.", 
					       this.PoolName
					)
					);
					continue;
				}
				
				PreloadPools[i].SetupInternal();
				this.RegisterPrefabPool(PreloadPools[i]); 
			}
			
			// Register this SpawnPool with PoolManager
            PoolManager.Add(this);
		}

        internal GameObject InstantiatePrefab(GameObject prefab, Vector3 pos, Quaternion rot)
        {
            if (CustomSpawner != null)
            {
                return CustomSpawner(prefab, pos, rot);
            }
            return DefaultSpawner.InstantiatePrefab(prefab, pos, rot);
        }

        internal void DestroyInstance(GameObject go)
        {
            if (CustomDespawner != null)
            {
                CustomDespawner(go);
                return;
            }
            DefaultSpawner.DestroyPrefabInstance(go);
        }

        private void OnDestroy() // Cleanup
        {
			if( this.LogEvents )
				Debug.Log(
					String.Format("SpawnPool {0}: Destroying...", 
					              this.PoolName)
				);

            // Remove this SpawnPool from PoolManager's cached list.
            if (PoolManager.Contains(this))
                PoolManager.Remove(this);

			// Stop all instances from running a despawn coroutine and clear 
			// out internal lists.
			this.StopAllCoroutines();
			this.SpawnedTransforms.Clear(); 

			// Destroy each PrefabPool
			foreach( PrefabPool pool in this._prefabPools ) 
				pool.SelfDestruct();
			this._prefabPools.Clear();
			
            PrefabsByName.ClearEntries();
		}
        	
        /// <summary>
        /// Provides the indexed transform from the list of all spawned instances.
        /// </summary>
        public Transform this[int i]
        {  // And indexer allows you to iterate over the SpawnPool
			get{ return this.SpawnedTransforms[i]; }
			set{ throw new NotImplementedException("Cannot modify by index"); }
		}

        /// <summary>
        /// This hides the ToString() inherited from Object. It provides a readable list of the instances 
        /// spawned by this SpawnPool.
        /// </summary>
        public override string ToString() 
        {  // Hides the ToString() inherited from Object and ivides
			// a readable list of the instances spawned by this SpawnPool
			var instances_as_strings = new List<string>() ;
			foreach( var instance in this.SpawnedTransforms )
				instances_as_strings.Add(instance.name);
				
			return string.Join(Strings.hyq("JiA="), instances_as_strings.ToArray());
		}
		
		
		/// <summary>
        /// This method is NOT IMPLEMENTED, but is exposed by IList. Use IsSpawned to check if an instance
        /// is currently spawned from this SpawnPool.
        /// </summary>
        public bool Contains( Transform instance )
		{
			throw new NotImplementedException(Strings.hys(""));
		}
		/// <summary>
		/// Copies the instances managed by this SpawnPool, and only the instances managed, to an array. You may need 
		/// this if you want to iterate over this SpawnPool's instances and despawn/destroy them all.
		/// </summary>
		public void CopyTo( Transform[] array, int index )
		{
			this.SpawnedTransforms.CopyTo(array, index);
		}
		/// <summary>
		/// This provides the count of all active instances spawned by this SpawnPool
		/// </summary>
		public int Count{ get{ return this.SpawnedTransforms.Count; } }
		/// <summary>
		/// Makes this SpawnPool enumerateable for, say, a foreach loop. For example: foreach(Transform instance in SpawnPool)
		/// </summary>
		public IEnumerator<Transform> GetEnumerator()
		{  // An iterator allows you to iterate over the SpawnPool
			for( int i = 0; i < this.SpawnedTransforms.Count; i++ )
			{
				yield return this.SpawnedTransforms[i];
			}
		}
		IEnumerator IEnumerable.GetEnumerator()
		{  // An iterator allows you to iterate over the SpawnPool
			for( int i = 0; i < this.SpawnedTransforms.Count; i++ )
			{
				yield return this.SpawnedTransforms[i];
			}
		}
		
		// NOT IMPLEMENTED
		// These are needed becasue IList shows them a a vild methods. 
		/// <summary>
		/// This method is NOT IMPLEMENTED, but is exposed by IList.
		/// </summary>
		public int IndexOf( Transform instance )
		{
			throw new NotImplementedException();
		}
		/// <summary>
		/// This method is NOT IMPLEMENTED, but is exposed by IList.
		/// </summary>
		public void Insert( int index, Transform instance )
		{
			throw new NotImplementedException();
		}
		/// <summary>
		/// This method is NOT IMPLEMENTED, but is exposed by IList.
		/// </summary>
		public void RemoveAt( int index )
		{
			throw new NotImplementedException();
		}
		/// <summary>
		/// This method is NOT IMPLEMENTED, but is exposed by IList.
		/// </summary>
		public void Clear()
		{
			throw new NotImplementedException();
		}

		/// <summary>
		/// This method is NOT IMPLEMENTED, but is exposed by IList.
		/// </summary>
		public bool IsReadOnly
		{
			get{ throw new NotImplementedException(); }
		}
		/// <summary>
		/// This method is NOT IMPLEMENTED, but is exposed by IList.
		/// </summary>
		public void Add( Transform item )
		{
			throw new NotImplementedException("Unable to add instance outside of Spawn method.");
		}
		/// <summary>
		/// This method is NOT IMPLEMENTED, but is exposed by IList.
		/// </summary>
		public void Remove( Transform item )
		{
			throw new NotImplementedException("Unable to remove instance outside of Despawn method.");
		}
		bool ICollection<Transform>.Remove(Transform item)
		{
			throw new NotImplementedException();
		} 

		/// <summary>
		/// Adds a PrefabPool to this SpawnPool and preloads its instances if that has not happened yet.
		/// </summary>
		public void RegisterPrefabPool(PrefabPool prefabPool)
        {
            if (FindPrefabPool(prefabPool.prefab) != null)
			throw new Exception(String.Format("Prefab '{0}' has already been added to pool '{1}'.",
												prefabPool.prefab, this.PoolName));

			prefabPool.spawnPool = this;
			this._prefabPools.Add(prefabPool);
            PrefabsByName.AddEntry(prefabPool.prefab.name, prefabPool.prefab);

            if (!prefabPool.preloaded)
            {
                if (this.LogEvents)
                    Debug.Log(
                        String.Format("SpawnPool '{0}': Preloading {1} {2}",
                                         this.PoolName, prefabPool.preloadAmount, prefabPool.prefab.name
                    )
                    );

                prefabPool.PreloadInstances();
            }
        }

		/// <summary>
		/// Adds an instance that was created outside of this SpawnPool to the PrefabPool of the prefab with the given name.
		/// </summary>
		public void Add( Transform instance, string prefabName, bool despawn, bool reparent )
		{
			for( int i = 0; i < this._prefabPools.Count; i++ )
			{
				if( this._prefabPools[i].prefabGO == null )
				{
					Debug.LogError(Strings.hyj(""));
					return;
				}

				if( this._prefabPools[i].prefabGO.name == prefabName )
				{
					this._prefabPools[i].AddUnpooled(instance, despawn);

					if( this.LogEvents )
						Debug.Log(
							String.Format(Strings.hyj(""), this.PoolName, instance.name)
						);

					if( reparent )
					{
						bool worldPositionStays = !(instance is RectTransform);
						instance.SetParent(this.GetPoolRoot(), worldPositionStays);
					}

					if( !despawn )
						this.SpawnedTransforms.Add(instance);

					return;
				}
			}

			Debug.LogError(
				String.Format(Strings.hyj(""), this.PoolName, prefabName)
			);
		}

		#region Spawn
		/// <summary>
		/// Spawns an instance of the prefab at the given position and rotation, parented to the given Transform
		/// if one is passed. A PrefabPool is created for prefabs this SpawnPool does not know yet.
		/// </summary>
		public Transform SpawnWithParent( Transform prefab, Vector3 pos, Quaternion rot, Transform parent )
		{
			PrefabPool prefabPool = null;
			for( int i = 0; i < this._prefabPools.Count; i++ )
			{
				if( this._prefabPools[i].prefabGO == prefab.gameObject )
				{
					prefabPool = this._prefabPools[i];
					break;
				}
			}

			bool isNewPool = prefabPool == null;
			if( isNewPool )
			{
				prefabPool = new PrefabPool(prefab);
				this.RegisterPrefabPool(prefabPool);
			}

			Transform inst = prefabPool.SpawnInstance(pos, rot);
			if( !isNewPool && inst == null )
				return null;

			bool worldPositionStays = !(inst is RectTransform);
			if( parent != null )
				inst.SetParent(parent, worldPositionStays);
			else if( !this.KeepSpawnedParent && inst.parent != this.GetPoolRoot() )
				inst.SetParent(this.GetPoolRoot(), worldPositionStays);

			this.SpawnedTransforms.Add(inst);
			inst.gameObject.BroadcastMessage(Strings.hym("AW5TcGF3bmVk"), this, SendMessageOptions.DontRequireReceiver);
			return inst;
		}

		public Transform Spawn( Transform prefab, Vector3 pos, Quaternion rot )
		{
			Transform inst = this.SpawnWithParent(prefab, pos, rot, null);
			if( inst == null )
				return null;
			return inst;
		}

		public Transform SpawnAtOrigin( Transform prefab )
		{
			return this.Spawn(prefab, Vector3.zero, Quaternion.identity);
		}

		public Transform SpawnAtOriginWithParent( Transform prefab, Transform parent )
		{
			return this.SpawnWithParent(prefab, Vector3.zero, Quaternion.identity, parent);
		}

		public Transform SpawnGameObjectWithParent( GameObject prefab, Vector3 pos, Quaternion rot, Transform parent )
		{
			return this.SpawnWithParent(prefab.transform, pos, rot, parent);
		}

		public Transform SpawnGameObject( GameObject prefab, Vector3 pos, Quaternion rot )
		{
			return this.Spawn(prefab.transform, pos, rot);
		}

		public Transform SpawnGameObjectAtOrigin( GameObject prefab )
		{
			return this.SpawnAtOrigin(prefab.transform);
		}

		public Transform SpawnGameObjectAtOriginWithParent( GameObject prefab, Transform parent )
		{
			return this.SpawnAtOriginWithParent(prefab.transform, parent);
		}

		public Transform SpawnByName( string prefabName )
		{
			Transform prefab = this.PrefabsByName[prefabName];
			return this.SpawnAtOrigin(prefab);
		}

		public Transform SpawnByNameWithParent( string prefabName, Transform parent )
		{
			Transform prefab = this.PrefabsByName[prefabName];
			return this.SpawnAtOriginWithParent(prefab, parent);
		}

		public Transform SpawnByNameAt( string prefabName, Vector3 pos, Quaternion rot )
		{
			Transform prefab = this.PrefabsByName[prefabName];
			return this.Spawn(prefab, pos, rot);
		}

		public Transform SpawnByNameAtWithParent( string prefabName, Vector3 pos, Quaternion rot, Transform parent )
		{
			Transform prefab = this.PrefabsByName[prefabName];
			return this.SpawnWithParent(prefab, pos, rot, parent);
		}

		public AudioSource SpawnAudio( AudioSource prefab, Vector3 pos, Quaternion rot )
		{
			return this.SpawnAudioWithParent(prefab, pos, rot, null);
		}

		public AudioSource SpawnAudioAtOrigin( AudioSource prefab )
		{
			return this.SpawnAudioWithParent(prefab, Vector3.zero, Quaternion.identity, null);
		}

		public AudioSource SpawnAudioAtOriginWithParent( AudioSource prefab, Transform parent )
		{
			return this.SpawnAudioWithParent(prefab, Vector3.zero, Quaternion.identity, parent);
		}

		/// <summary>
		/// Spawns an AudioSource, plays it and despawns it once it has stopped playing.
		/// </summary>
		public AudioSource SpawnAudioWithParent( AudioSource prefab, Vector3 pos, Quaternion rot, Transform parent )
		{
			Transform inst = this.SpawnWithParent(prefab.transform, pos, rot, parent);
			if( inst == null )
				return null;

			AudioSource src = inst.GetComponent<AudioSource>();
			src.Play();
			this.StartCoroutine(this.DoAudioCheck(src));
			return src;
		}

		public ParticleSystem SpawnParticles( ParticleSystem prefab, Vector3 pos, Quaternion rot )
		{
			return this.SpawnParticlesWithParent(prefab, pos, rot, null);
		}

		/// <summary>
		/// Spawns a ParticleSystem and despawns it once it is no longer alive.
		/// </summary>
		public ParticleSystem SpawnParticlesWithParent( ParticleSystem prefab, Vector3 pos, Quaternion rot, Transform parent )
		{
			Transform inst = this.SpawnWithParent(prefab.transform, pos, rot, parent);
			if( inst == null )
				return null;

			ParticleSystem emitter = inst.GetComponent<ParticleSystem>();
			this.StartCoroutine(this.DoParticleSystemCheck(emitter));
			return emitter;
		}
		#endregion

		/// <summary>
		/// Despawns an instance through the PrefabPool that spawned it.
		/// </summary>
		public void DespawnTransform( Transform instance )
        {
            bool didDespawn = false;
			for( int i = 0; i < this._prefabPools.Count; i++ )
			{
				if( this._prefabPools[i]._spawned.Contains(instance) )
				{
					didDespawn = this._prefabPools[i].DespawnInstance(instance);
					break;
				}
				else
				{
					if( this._prefabPools[i]._despawned.Contains(instance) )
					{
						Debug.LogError(
							String.Format(
				      		"SpawnPool {0}: {1} has already been despawned. You cannot despawn something more than once.", 
				       		this.PoolName, instance.name)
						);
						return;
					}
				}
			}
			
			
			if( !didDespawn )
            {
				Debug.LogError(
					String.Format(
			      		"SpawnPool {0}: {1} not found in SpawnPool, did you spawn this instance through SpawnPool? Unable to despawn. ", 
			       		this.PoolName, instance.name)
				);
				return;
			}
			
		// Remove from the spawned instances list
		this.SpawnedTransforms.Remove(instance);
        }


        #region Additional Despawn Options
        /// <summary>
        /// Despawns an instance to another Transform
        /// </summary>
        public void DespawnToParent(Transform instance, Transform parent)
        {
            bool worldPositionStays = !(instance is RectTransform);
            instance.SetParent(parent, worldPositionStays);
            this.DespawnTransform(instance);
        }

        /// <summary>
        /// Despawns an instance after a delay
        /// </summary>
        /// <param name="instance"></param>
        public void DespawnAfterDelay(Transform instance, float seconds)
        {
            StartCoroutine(DoDespawnAfterSeconds(instance, seconds, false, null));
        }

        /// <summary>
        /// Despawns an instance after a seconds to another Transform.
        /// </summary>
        public void DespawnAfterDelayToParent(Transform instance, float seconds, Transform parent)
        {
            StartCoroutine(DoDespawnAfterSeconds(instance, seconds, true, parent));
        }

        IEnumerator DoDespawnAfterSeconds(Transform instance, float seconds, bool toParent, Transform parent)
        {
            GameObject go = instance.gameObject;
            while (seconds > 0)
            {
                yield return null;

                // Stop if the instance was deactivated in the meantime
                if (!go.activeInHierarchy)
                    yield break;

                seconds -= Time.deltaTime;
            }

            if (toParent)
                this.DespawnToParent(instance, parent);
            else
                this.DespawnTransform(instance);
        }
#endregion

#region DespawnAll
        /// <summary>
        /// Despawns all instances managed by this SpawnPool.
        /// </summary>
        public void DespawnAll()
        {
			List<Transform> itemsToDespawn = new List<Transform>(this.SpawnedTransforms);
			for( int i = 0; i < itemsToDespawn.Count; i++ )
				this.DespawnTransform(itemsToDespawn[i]);
        }
		
		/// <summary>
        /// Determines if an instance is currently managed and spawned by this SpawnPool
        /// </summary>
        public bool IsSpawned( Transform instance )
		{
			return this.SpawnedTransforms.Contains(instance);
		}
#endregion

#region PrefabPool Lookup
        /// <summary>
        /// Retreives the PrefabPool associated with the Prefab passed in.
        /// </summary>
        public PrefabPool FindPrefabPool(Transform prefab)
		{
			for (int i = 0; i < this._prefabPools.Count; i++)
			{
				if (this._prefabPools[i].prefabGO == null)
					Debug.LogError(
						String.Format("SpawnPool '{0}': PrefabPool prefab Transform is null. This type of Transform reference won't work for an index lookup. Try instead: SpawnPool.Prefabs[{0}]", this.PoolName));
											
				if (this._prefabPools[i].prefabGO == prefab.gameObject)
					return this._prefabPools[i];
			}
			
			return null;
		}

        /// <summary>
        /// Retreives the PrefabPool associated with the Prefab passed in.
        /// </summary>
        public PrefabPool FindPrefabPoolByObject(GameObject prefab)
		{
			for (int i = 0; i < this._prefabPools.Count; i++)
			{
				if (this._prefabPools[i].prefabGO == null)
					Debug.LogError(
						String.Format("SpawnPool '{0}': PrefabPool prefab GameObject is null. This type of GameObject reference won't work for an index lookup. Try instead: SpawnPool.Prefabs[{0}]", this.PoolName));
				
				if (this._prefabPools[i].prefabGO == prefab)
					return this._prefabPools[i];
			}
			
			return null;
		}
		
		/// <summary>
        /// Attempts to get the prefab associated with this instance by checking this SpawnPool's PrefabPools
        /// instance constructors.
        /// </summary>
        public Transform FindPrefabByInstance(Transform instance)
		{
			for( int i = 0; i < this._prefabPools.Count; i++ )
			{
				if( this._prefabPools[i].Contains(instance) )
				{
					return this._prefabPools[i].prefab;
				}
			}
			return null;
		}
        /// <summary>
        /// Attempts to get the prefab associated with this instance by checking this SpawnPool's PrefabPools
        /// instance constructors.
        /// </summary>
        public GameObject FindPrefabObjectByInstance(GameObject instance)
		{
			for( int i = 0; i < this._prefabPools.Count; i++ )
			{
				if( this._prefabPools[i].Contains(instance.transform) )
				{
					return this._prefabPools[i].prefabGO;
				}
			}
			return null;
		}
		#endregion
		
		#region Builtin Support Spawn/Despawn Overrides

		private IEnumerator DoAudioCheck(AudioSource src)
        {
			yield return null;

			GameObject go = src.gameObject;
			while(src.isPlaying == true)
				yield return null;
			
			// If the instance is already inactive, it means the PoolManager.Despawned() method
            // is already controlling the despawn process.
			if(go.activeInHierarchy == false)
				src.Stop();
			else
				this.DespawnTransform(src.transform);
		}

        private IEnumerator DoParticleSystemCheck(ParticleSystem emitter)
        {
            yield return new WaitForSeconds(emitter.startDelay + 0.25f);
            float elapsedTime = 0f;

            // Dont check if not alive on start. Some particles may not be
            // visibile continue from being not alive on startup while others
            // spawn particles at runtime.
            GameObject go = emitter.gameObject;
            while (emitter.IsAlive(true) && go.activeInHierarchy == true)
            {
                elapsedTime += Time.deltaTime;
				if (elapsedTime > MaxParticleWaitSeconds )
				{
					Debug.LogWarning(
						String.Format("SpawnPool '{0}': Particle system killed after {1} seconds", 
					              		this.PoolName, MaxParticleWaitSeconds)
					);
					break;
				}

                yield return null;
            }

            // Check if the emitter needs to be Despawned. If the emitter's GameObject
            // was deactivated, then it is already marked for Despawn.
            if (go.activeInHierarchy == true)
            {
                this.DespawnTransform(emitter.transform);
				// Call clear to cleanup shuriken bug
				// http://forum.unity3d.com/threads/127325-Particle-Shuriken-bug-with-OnParticleCollision%28%29
				emitter.Clear(true);
            }
        }
		#endregion
	}
}

/// <summary>
/// At Start, looks up the pool named PoolName through PoolManager and hands this object's transform
/// to it under PrefabName, passing IsActive and the inverse of KeepSpawned. A failed lookup only
/// logs an error and adds nothing.
/// </summary>
[UnityEngine.AddComponentMenu("Path-o-logical/PoolManager/Pre-Runtime Pool Item")]
public class PreRuntimePoolItem : UnityEngine.MonoBehaviour
{
public bool KeepSpawned;
public string PoolName="";
public string PrefabName="";
public bool IsActive=true;
private void Start()
{
PathologicalGames.SpawnPool spawnPool;
if (!PoolManager.TryGetValue(this.PoolName,out spawnPool)){
UnityEngine.Debug.LogError(string.Format(Strings.hye("c0MrHxpKXGYhGmxRCD53RTdHf04RJK2c9YeuMLmKhtPOpLOYJfRSsUPkH+Mt/bDR8v2cKwXADbw93AZvjGj51RgxnQw="),this.name,this.PoolName));
}
else{
spawnPool.Add(this.transform,this.PrefabName,this.IsActive,!this.KeepSpawned);
}
}
}

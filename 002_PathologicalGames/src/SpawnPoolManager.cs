public partial class SpawnPoolManager : System.Collections.Generic.IDictionary<string,PathologicalGames.SpawnPool>
{
/// <summary>
/// Maps a pool name to a multicast delegate that Add(SpawnPool) invokes when a pool with that name
/// registers, so listeners can be attached before the pool exists.
/// </summary>
internal System.Collections.Generic.Dictionary<string,SpawnPoolManager.SpawnCallback> SpawnCallbacks=new System.Collections.Generic.Dictionary<string,SpawnPoolManager.SpawnCallback>();
/// <summary>
/// Registry keyed by each pool's PoolName; every read member of the dictionary interface is
/// answered from here.
/// </summary>
private System.Collections.Generic.Dictionary<string,PathologicalGames.SpawnPool> pools=new System.Collections.Generic.Dictionary<string,PathologicalGames.SpawnPool>();
/// <summary>
/// The first listener for a name creates the entry. Later ones are combined into the existing
/// delegate and run in the order added. Adding the same callback twice makes it run twice.
/// </summary>
public void AddPoolListener(string poolName,SpawnPoolManager.SpawnCallback callback)
{
if (!this.SpawnCallbacks.ContainsKey(poolName)){
this.SpawnCallbacks.Add(poolName,callback);
UnityEngine.Debug.Log(string.Format(Strings.hxj("VrMWKUADOGYlCjNAUn06RUYsE2EROBAUIgAiEm4TKUA8MBACJQYhFGkBX0pXUVlP"),poolName,callback.Target));
return;
}
System.Collections.Generic.Dictionary<string,SpawnPoolManager.SpawnCallback> callbacks=this.SpawnCallbacks;
string key=poolName;
callbacks[key]=(SpawnPoolManager.SpawnCallback)System.Delegate.Combine(callbacks[key],callback);
}
/// <summary>
/// Throws when no listener entry exists for the name. Delegate.Remove drops the last matching
/// occurrence and yields null once nothing remains, but the key itself stays in the map.
/// </summary>
public void RemovePoolListener(string poolName,SpawnPoolManager.SpawnCallback callback)
{
if (!this.SpawnCallbacks.ContainsKey(poolName)){
throw new System.Collections.Generic.KeyNotFoundException(string.Concat(Strings.hxk("HwEJBMvdLY6jvP+BxN4Khyg3Ww+NP+pduijzyLszCZTImMxHRNR+G6CINv2TPidDyuyJRBglkfK2kbPlpX8ufMv2nF2sBBW5YAmP/gB/pOrlBSQRQP2YjDvBxk70ePXdSUZtW9CDOacuiUUEkR3gvUC3BcDdQreSrBljWhnpdFbCnzSaMt0Gt2Vkzj8mNa+iDGG51/Q=="),poolName,Strings.hxk("gi4=")));
}
System.Collections.Generic.Dictionary<string,SpawnPoolManager.SpawnCallback> callbacks=this.SpawnCallbacks;
string key=poolName;
callbacks[key]=(SpawnPoolManager.SpawnCallback)System.Delegate.Remove(callbacks[key],callback);
UnityEngine.Debug.Log(string.Format(Strings.hxk("7GCiGmjsgs/FX0i2H9EQr/CIAi6rN8eiF85WacyjJ8roG7ogQGG+nzCqNFLnL7yl36m9cqu/ihSXM0DAN6sTbAaz"),poolName,callback.Target));
}
/// <summary>
/// Creates a fresh GameObject named poolName plus a fixed suffix and attaches a SpawnPool. Unlike
/// CreatePoolOn, it does no name check, and this method never calls Add itself.
/// </summary>
public PathologicalGames.SpawnPool CreatePool(string poolName)
{
return new UnityEngine.GameObject(poolName+Strings.hxl("0otmjXcmT+eu2R8SQPH/NQ==")).AddComponent<PathologicalGames.SpawnPool>();
}
/// <summary>
/// Returns null when IsValidPoolName rejects the name. Otherwise the owner is renamed to poolName
/// only while AddComponent runs, so code run during that call sees the pool name.
/// </summary>
public PathologicalGames.SpawnPool CreatePoolOn(string poolName,UnityEngine.GameObject owner)
{
if (!this.IsValidPoolName(poolName))
return null;
string originalName=owner.gameObject.name;
try{
owner.gameObject.name=poolName;
return owner.AddComponent<PathologicalGames.SpawnPool>();
}
finally{
owner.gameObject.name=originalName;
}
}
/// <summary>
/// Strips every occurrence of a fixed substring and warns when that changed the name. It then
/// rejects only names already registered, checked against the stripped form. A raw name that
/// differs from an existing key but strips to it still returns false.
/// </summary>
private bool IsValidPoolName(string poolName)
{
string strippedName=poolName.Replace(Strings.hxm("092Afb+O0f4="),"");
if (!(strippedName==poolName)){
UnityEngine.Debug.LogWarning(string.Format(Strings.hxm("V2ETIF9cFCc9Xh1aVSZTURpMXgYX"),poolName,strippedName));
poolName=strippedName;
}
if (this.ContainsKey(poolName)){
UnityEngine.Debug.Log(string.Format(Strings.hxm("SkkQMktKPGsvASRCdjWBMzw9FxE5UklXI0InEiJKXTMg"),poolName));
return false;
}
return true;
}
/// <summary>
/// Copies the registered keys into an array and joins them with a fixed separator. The indexer
/// quotes the result when a lookup fails.
/// </summary>
public override string ToString()
{
string[] poolNames=new string[this.pools.Count];
this.pools.Keys.CopyTo(poolNames,0);
return string.Format(Strings.hxn("ET8GBskADlslWB9PDTpKWBFNNCsLBKWlKddajU6xFDtaDzQED68U"),string.Join(Strings.hxn("GCA="),poolNames));
}
/// <summary>
/// Returns false and logs an error for an unknown name. Unity's Object.Destroy takes effect at the
/// end of the frame, but the entry is removed from the registry at once.
/// </summary>
public bool DestroyPool(string poolName)
{
PathologicalGames.SpawnPool spawnPool;
if (!this.pools.TryGetValue(poolName,out spawnPool)){
UnityEngine.Debug.LogError(string.Format(Strings.hxo("Ql81RziPGpIIqvlYHCgLkja7NMZ8kAU2cUEOPCZI5Sqj5Ta1x64t6bnunMJaHmwc"),poolName));
return false;
}
UnityEngine.Object.Destroy(spawnPool.gameObject);
this.pools.Remove(spawnPool.PoolName);
return true;
}
/// <summary>
/// Destroys each pool's GameObject while enumerating and clears the map only afterwards. Removing
/// entries inside the loop would invalidate the Dictionary enumerator.
/// </summary>
public void DestroyAllPools()
{
using (System.Collections.Generic.Dictionary<string,PathologicalGames.SpawnPool>.Enumerator enumerator=this.pools.GetEnumerator()){
while(enumerator.MoveNext()){
UnityEngine.Debug.Log(Strings.hxp("QRMgDWgkDAV6STseJJJKVBtK4bmSa7HE+KpbZWQGuiTVQmZ+R/0NxpSAi9wo2Gs=")+enumerator.Current.Value.gameObject.name);
UnityEngine.Object.Destroy(enumerator.Current.Value.gameObject);
}
}
this.pools.Clear();
}
/// <summary>
/// A duplicate name logs an error and keeps the pool already stored. Otherwise the pool is stored
/// and any listeners for its name run once with it. Their entry is kept, so a later pool registered
/// under the same name triggers them again.
/// </summary>
internal void Add(PathologicalGames.SpawnPool pool)
{
if (this.ContainsKey(pool.PoolName)){
UnityEngine.Debug.LogError(string.Format(Strings.hxq("RBsVKkxJBHYSJEJdFiJETwRZXDBSdBk3UklPFyVKRicbOl0MMBpwUQ=="),pool.PoolName));
}
else{
this.pools.Add(pool.PoolName,pool);
UnityEngine.Debug.Log(string.Format(Strings.hxq("TFAWJ0VIUVw0F0FIHC4eWQZFDVxAZGl8Th5aJEVHVwVNJVAOMBstVBxNN0cAAlSc"),pool.PoolName));
// The null check covers names whose listeners were all removed by RemovePoolListener, which leaves
// a null delegate under the key.
if (this.SpawnCallbacks.ContainsKey(pool.PoolName)&&this.SpawnCallbacks[pool.PoolName]!=null)
this.SpawnCallbacks[pool.PoolName](pool);
}
}
public void Add(string key,PathologicalGames.SpawnPool value)
{
throw new System.NotImplementedException(Strings.hxr("c/4wWhD6Yr/w7/ivBpeLbLAQd0dG4FJWLyBWuhrPQAAsMywXT6oSpar1gyFVqGLQ"));
}
/// <summary>
/// When the pool is absent and the game is playing, logs an error and returns false. Outside play
/// mode it removes by PoolName and returns true even if the pool was never registered.
/// </summary>
internal bool Remove(PathologicalGames.SpawnPool pool)
{
if (!this.ContainsPool(pool)&UnityEngine.Application.isPlaying){
UnityEngine.Debug.LogError(string.Format(Strings.hxs("/PThbP38XOiM6AApwyiVAMNeIEkCZM1wI4KQQ7rNLAnq/Q1WRCl14tstAvCgXqZG"),pool.PoolName));
return false;
}
this.pools.Remove(pool.PoolName);
return true;
}
public bool Remove(string key)
{
throw new System.NotImplementedException(Strings.hxt("Q9i6stisY0eDT6SE+LkOm+VXn0RMFn8nYug7NvcbaBx/zQB0Fts+DwpWD6I6lF3H"));
}
public int Count
{
get
{
return this.pools.Count;
}
}
public bool ContainsKey(string poolName)
{
return this.pools.ContainsKey(poolName);
}
/// <summary>
/// Dictionary.ContainsValue scans every stored pool, so cost grows with the number of pools.
/// </summary>
public bool ContainsPool(PathologicalGames.SpawnPool pool)
{
return this.pools.ContainsValue(pool);
}
public bool TryGetValue(string poolName,out PathologicalGames.SpawnPool pool)
{
return this.pools.TryGetValue(poolName,out pool);
}
public bool Contains(System.Collections.Generic.KeyValuePair<string,PathologicalGames.SpawnPool> item)
{
throw new System.NotImplementedException(Strings.hxu("OuX3ORfEWDChCAPiDHWBxE46k6bUx2KSgWe6PqvBAaP40UCurgAQCTh8YrL7aXnZ"));
}
/// <summary>
/// A missing key is rethrown as a KeyNotFoundException whose message includes the requested key and
/// the registered names from ToString.
/// </summary>
public PathologicalGames.SpawnPool this[string key]
{
get
{
try{
return this.pools[key];
}
catch(System.Collections.Generic.KeyNotFoundException){
throw new System.Collections.Generic.KeyNotFoundException(string.Format(Strings.hxv("xeNUHuY/lGrzd1W/IrRCCc8pQk5HxXwRpqEIe2d1eBSxhMnWUtHqhVBn7PFXRvJVuM9nzlgEnszSJdoRiseFYC2ar/RqBJGui9NUvrkQVkMXjq0gXESl4ssJqKDwoYendvhPeg=="),key,this.ToString()));
}
}
set
{
throw new System.NotImplementedException(Strings.hxw("rt0IU19y5gRJWd8MG6ssznoCQYTMVHe8XQkbbwF3sClIT2n1W6xvmhBFuC2y1EVcqg=="));
}
}
public System.Collections.Generic.ICollection<string> Keys
{
get
{
throw new System.NotImplementedException(Strings.hxx("w2XV0NWRDAWDs3XIHx3ayJRGxUxdkTstjhkgX9wd6121eQR6S5/vLdwupLuRbTSTwNDFbqc0gww/5T1axEZ/yyhfeCWaZHsGvYrp/nc0XnDbK8MaXlb4kmdQLYlr5QNDcHdB3Ebz7gDfiYVyM6oGmpkRD2s="));
}
}
public System.Collections.Generic.ICollection<PathologicalGames.SpawnPool> Values
{
get
{
throw new System.NotImplementedException(Strings.hxy("BEN/kfo0l7jcF1o+J0MwbsJ+mlfmw8giZR1nHjVfmdbJlXspf9NF2WcpZ+55Y2w6XIEUEsOf/nnEx0O5uDwgEdBz4JG33V5YpqUb85NohCldgNXjnMNliESo5gbBcI4UolODJ+YU3bW+Bop8oRqWHkMubuk="));
}
}
/// <summary>
/// Reports the collection as read-only to callers using the ICollection interface.
/// </summary>
bool System.Collections.Generic.ICollection<System.Collections.Generic.KeyValuePair<string,PathologicalGames.SpawnPool>>.IsReadOnly
{
get
{
return true;
}
}
public void Add(System.Collections.Generic.KeyValuePair<string,PathologicalGames.SpawnPool> item)
{
throw new System.NotImplementedException(Strings.hxz("Fk0wqPNySBLMztPP1V2gzt8VTwfNTQ1/up+4i2YYivw1PdtiP+izeaciXaDZNF2IL3qko+x/jopVvdcBhornRQ\u003d\u003d"));
}
public void Clear()
{
throw new System.NotImplementedException(Strings.hya("veMFVmM1hNklc/r/kUdXb0LSrVpMk3YcAmkICD9CvqEF1GvpTHP45ziop/rNMdStXfKs7jpuNvp5DrwZPIZGog\u003d\u003d"));
}
void System.Collections.Generic.ICollection<System.Collections.Generic.KeyValuePair<string,PathologicalGames.SpawnPool>>.CopyTo(System.Collections.Generic.KeyValuePair<string,PathologicalGames.SpawnPool>[] array,int arrayIndex)
{
throw new System.NotImplementedException(Strings.hyc("+1GlG+t+9GFZ9LBd+sNNzTbX4lDs1uB7rkrDaWsHk9dtIVjSNGKzi7nh9SZxm/dBTj93l2HerHrmqewcQVz8dYyS8/KJV0Sv2DbNWyRLv4Y="));
}
public bool Remove(System.Collections.Generic.KeyValuePair<string,PathologicalGames.SpawnPool> item)
{
throw new System.NotImplementedException(Strings.hyd("o721HHZuwmpL6eukpEM3ob9QvLLjL7q23Pk2JF716+61UmoJklewsEa8VHIufbBvg/8WAhv3mgdacoihhgZ0CF8pj8s3Yo6bTLZdLx1L2UA="));
}
/// <summary>
/// Hands out the underlying Dictionary enumerator. Calling Add, Remove or DestroyPool while
/// iterating makes the next MoveNext throw InvalidOperationException.
/// </summary>
public System.Collections.Generic.IEnumerator<System.Collections.Generic.KeyValuePair<string,PathologicalGames.SpawnPool>> GetEnumerator()
{
return this.pools.GetEnumerator();
}
System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
{
return this.pools.GetEnumerator();
}
}

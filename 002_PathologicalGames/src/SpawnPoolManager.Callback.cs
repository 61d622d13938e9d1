public partial class SpawnPoolManager
{
/// <summary>
/// Called with the pool when a SpawnPool of the listened name registers.
/// </summary>
public delegate void SpawnCallback(PathologicalGames.SpawnPool pool);
}

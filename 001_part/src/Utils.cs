using UnityEngine.SceneManagement;

public static class Utils
{
	// The level the analytics calls report: the name of the active scene.
	public static string GetLevel()
	{
		return SceneManager.GetActiveScene().name;
	}
}

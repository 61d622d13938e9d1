// Stand-in for the Unity engine's SceneManagement, written from the game's calls (the host names the scene with CreateScene/SetActiveScene).
namespace UnityEngine.SceneManagement
{
	public struct Scene
	{
		internal string sceneName;
		internal int handle;

		public string name
		{
			get { return this.sceneName ?? ""; }
		}

		public bool IsValid()
		{
			return this.handle != 0;
		}
	}

	public static class SceneManager
	{
		private static int nextHandle = 1;
		private static Scene active = new Scene { sceneName = "", handle = SceneManager.nextHandle++ };

		public static Scene GetActiveScene()
		{
			return SceneManager.active;
		}

		public static Scene CreateScene(string sceneName)
		{
			return new Scene { sceneName = sceneName, handle = SceneManager.nextHandle++ };
		}

		public static bool SetActiveScene(Scene scene)
		{
			if (!scene.IsValid())
			{
				return false;
			}
			SceneManager.active = scene;
			return true;
		}
	}
}

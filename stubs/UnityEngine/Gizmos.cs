// Stand-in for the Unity engine's editor drawing (Gizmos, GUILayout), written from the game's calls: nothing is drawn; the calls are counted.
namespace UnityEngine
{
	public static class Gizmos
	{
		public static Color color = Color.white;

		public static int DrawCount;

		public static void DrawWireSphere(Vector3 center, float radius)
		{
			Gizmos.DrawCount++;
		}

		public static void DrawWireCube(Vector3 center, Vector3 size)
		{
			Gizmos.DrawCount++;
		}
	}

	public static class GUILayout
	{
		public static float SpaceUsed;

		public static void Space(float pixels)
		{
			GUILayout.SpaceUsed += pixels;
		}
	}
}

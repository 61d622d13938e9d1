// Stand-in for the Unity engine's Debug, Random, Application, Screen and LayerMask, written from the game's calls.
using System;

namespace UnityEngine
{
	public enum LogType
	{
		Error,
		Assert,
		Warning,
		Log,
		Exception
	}

	public static class Debug
	{
		public static event Action<LogType, string> Logged;

		private static void Write(LogType type, string message)
		{
			Console.Out.WriteLine("[" + type + "] " + message);
			Debug.Logged?.Invoke(type, message);
		}

		private static string Text(object message)
		{
			return message == null ? "Null" : message.ToString();
		}

		public static void Log(object message) => Debug.Write(LogType.Log, Debug.Text(message));
		public static void LogWarning(object message) => Debug.Write(LogType.Warning, Debug.Text(message));
		public static void LogError(object message) => Debug.Write(LogType.Error, Debug.Text(message));
		public static void LogErrorFormat(string format, params object[] args) => Debug.Write(LogType.Error, string.Format(format, args));
		public static void LogException(Exception exception) => Debug.Write(LogType.Exception, exception.ToString());

		/// <summary>
		/// Draws nothing in this stub. Unity shows the line in the Scene view for the given
		/// duration.
		/// </summary>
		public static void DrawLine(Vector3 start, Vector3 end, Color color = default(Color), float duration = 0f, bool depthTest = true)
		{
		}

	}

	// Xorshift128 seeded as the engine seeds it; Range(float) and value include max.
	public static class Random
	{
		private static uint s0, s1, s2, s3;

		static Random()
		{
			Random.InitState(0);
		}

		public static void InitState(int seed)
		{
			Random.s0 = (uint)seed;
			Random.s1 = Random.s0 * 1812433253u + 1u;
			Random.s2 = Random.s1 * 1812433253u + 1u;
			Random.s3 = Random.s2 * 1812433253u + 1u;
		}

		private static uint Next()
		{
			uint t = Random.s0 ^ (Random.s0 << 11);
			Random.s0 = Random.s1;
			Random.s1 = Random.s2;
			Random.s2 = Random.s3;
			Random.s3 = Random.s3 ^ (Random.s3 >> 19) ^ t ^ (t >> 8);
			return Random.s3;
		}

		public static float value
		{
			get { return (Random.Next() & 0x7FFFFFu) / 8388607f; }
		}

		public static float Range(float minInclusive, float maxInclusive)
		{
			float t = Random.value;
			return minInclusive + (maxInclusive - minInclusive) * t;
		}

		public static Vector2 insideUnitCircle
		{
			get
			{
				double angle = Random.value * Math.PI * 2.0;
				float radius = (float)Math.Sqrt(Random.value);
				return new Vector2((float)Math.Cos(angle) * radius, (float)Math.Sin(angle) * radius);
			}
		}
	}

	public static class Application
	{
		public static bool isPlaying => true;

		// Player settings' bundle version; the host may set it.
		public static string version { get; set; } = "1.0";

		public static string LastOpenedUrl { get; set; }

		/// <summary>
		/// Only records the URL in LastOpenedUrl. Unity hands it to the system to open.
		/// </summary>
		public static void OpenURL(string url)
		{
			Application.LastOpenedUrl = url;
		}
	}

	public static class Screen
	{
		/// <summary>
		/// Width and height are fixed at 1920 by 1080 unless the host sets them. Unity reports the
		/// real window size, and scripts cannot set these properties.
		/// </summary>
		public static int width { get; set; } = 1920;

		public static int height { get; set; } = 1080;
	}

	public struct LayerMask
	{
		private static readonly string[] names = { "Default", "TransparentFX", "Ignore Raycast", null, "Water", "UI", null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null };
		private int m_Mask;

		public int value
		{
			get { return this.m_Mask; }
			set { this.m_Mask = value; }
		}

		public static implicit operator LayerMask(int intVal) => new LayerMask { m_Mask = intVal };

		public static int NameToLayer(string layerName)
		{
			return layerName == null ? -1 : Array.IndexOf(LayerMask.names, layerName);
		}
	}
}

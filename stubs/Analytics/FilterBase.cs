// Stand-in for the analytics service's FPS telemetry (FilterBase), written from the game's calls.
using System;
using System.Collections.Generic;

// FPS telemetry: its settings are given by the caller (null means telemetry off); submitted values are kept and printed.
public static class FilterBase
{
	public sealed class Settings
	{
		public bool SubmitFpsAverage;

		public bool SubmitFpsCritical;

		public float FpsCirticalSubmitInterval;

		public float FpsCriticalThreshold;
	}

	public sealed class FpsSample
	{
		public string Level;

		public int Fps;
	}

	public static readonly List<FpsSample> Submitted = new List<FpsSample>();

	private static Settings settings;

	static FilterBase()
	{
		UnityEngine.PlayerLoop.AddResetHook(delegate
		{
			FilterBase.settings = null;
			FilterBase.Submitted.Clear();
		});
	}

	public static Settings GetSettings()
	{
		return FilterBase.settings;
	}

	public static void SetSettings(Settings value)
	{
		FilterBase.settings = value;
	}

	public static void SubmitFPS(string level, int fps)
	{
		FilterBase.Submitted.Add(new FpsSample
		{
			Level = level,
			Fps = fps
		});
		Console.WriteLine("[Metrics] FPS " + level + " " + fps);
	}
}

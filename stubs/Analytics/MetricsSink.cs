// Stand-in for the analytics service (MetricsSink), written from the game's calls.
using System;
using System.Collections.Generic;

// Keeps every analytics event and setting it is sent, and prints one line per call.
public static class MetricsSink
{
	public sealed class MetricsEvent
	{
		public string Name;

		public List<Guid> Ids;
	}

	public static readonly List<MetricsEvent> Events = new List<MetricsEvent>();

	public static readonly Dictionary<string, object> Settings = new Dictionary<string, object>();

	static MetricsSink()
	{
		UnityEngine.PlayerLoop.AddResetHook(MetricsSink.Clear);
	}

	public static void SendPlayer(List<Guid> ids) => MetricsSink.Send("Player", ids);
	public static void SendGameStart(List<Guid> ids) => MetricsSink.Send("GameStart", ids);
	public static void SendGameFinish(List<Guid> ids) => MetricsSink.Send("GameFinish", ids);
	public static void SendLevelFinish(List<Guid> ids) => MetricsSink.Send("LevelFinish", ids);
	public static void SendLevelFail(List<Guid> ids) => MetricsSink.Send("LevelFail", ids);
	public static void SetSoundOn(bool on) => MetricsSink.Set("SoundOn", on);
	public static void SetMusicOn(bool on) => MetricsSink.Set("MusicOn", on);
	public static void SetAgeGroup(string ageGroup) => MetricsSink.Set("AgeGroup", ageGroup);
	public static void SetSex(string sex) => MetricsSink.Set("Sex", sex);
	public static void SetOwnerId(int id) => MetricsSink.Set("OwnerId", id);
	public static void SetLanguage(string languageCode) => MetricsSink.Set("Language", languageCode);
	public static void SetGameName(string gameName) => MetricsSink.Set("GameName", gameName);
	public static void SetReleaseVersion(string releaseVersion) => MetricsSink.Set("ReleaseVersion", releaseVersion);

	private static void Clear()
	{
		MetricsSink.Events.Clear();
		MetricsSink.Settings.Clear();
	}

	private static void Send(string name, List<Guid> ids)
	{
		List<Guid> copy = new List<Guid>(ids);
		MetricsSink.Events.Add(new MetricsEvent
		{
			Name = name,
			Ids = copy
		});
		Console.WriteLine("[Metrics] " + name + " " + string.Join(",", copy));
	}

	private static void Set(string key, object value)
	{
		MetricsSink.Settings[key] = value;
		Console.WriteLine("[Metrics] " + key + "=" + value);
	}
}

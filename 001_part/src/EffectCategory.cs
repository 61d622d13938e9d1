using System.Collections;
using UnityEngine;

/// <summary>
/// Time service with two channels: General follows the game's (scaled) time, Moment runs on
/// unscaled time so that cinematic moments keep playing whatever the game's time scale is.
/// </summary>
public static class EffectCategory
{
	public enum ChannelKind
	{
		General,
		Moment
	}

	private static float earthquakeStartTime;

	private static float earthquakeEndTime;

	public static float GetTime(ChannelKind channel = ChannelKind.General)
	{
		return (channel == ChannelKind.Moment) ? Time.unscaledTime : Time.time;
	}

	public static float GetDeltaTime(ChannelKind channel = ChannelKind.General)
	{
		return (channel == ChannelKind.Moment) ? Time.unscaledDeltaTime : Time.deltaTime;
	}

	/// <summary>
	/// Length of one simulation tick (SerializationLimits: 60 ticks a second).
	/// </summary>
	public static float GetFixedDeltaTime()
	{
		return SerializationLimits.SecondsPerHour / (float)SerializationLimits.TicksPerHour;
	}

	/// <summary>
	/// Real time since start-up, whatever the time scale.
	/// </summary>
	public static float GetRealTime()
	{
		return Time.realtimeSinceStartup;
	}

	/// <summary>
	/// Yields until the given seconds have passed on the channel (for `yield return` in a
	/// coroutine).
	/// </summary>
	public static IEnumerator Wait(float seconds, ChannelKind channel)
	{
		float end = EffectCategory.GetTime(channel) + seconds;
		while (EffectCategory.GetTime(channel) < end)
		{
			yield return null;
		}
	}

	/// <summary>
	/// Shakes the camera (CameraShake) for the given seconds of General time.
	/// </summary>
	public static void StartEarthquake(float seconds)
	{
		float now = EffectCategory.GetTime();
		if (EffectCategory.GetEarthquakeRemainingTime() <= 0f)
		{
			earthquakeStartTime = now;
			earthquakeEndTime = now;
		}
		earthquakeEndTime = Mathf.Max(earthquakeEndTime, now + seconds);
	}

	// None while the clock is before the quake's start (the engine's time was reset since).
	public static float GetEarthquakeRemainingTime()
	{
		float now = EffectCategory.GetTime();
		return (now < earthquakeStartTime) ? 0f : Mathf.Max(0f, earthquakeEndTime - now);
	}

	public static float GetMomentTime() => EffectCategory.GetTime(ChannelKind.Moment);
}

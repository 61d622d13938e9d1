using System;
using UnityEngine;

public static class MathUtil
{
	/// <summary>
	/// Maps x from [inMin, inMax] onto [outMin, outMax], clamped to the ends (the output range may
	/// run backwards).
	/// </summary>
	public static float Remap(float x, float inMin, float inMax, float outMin, float outMax)
	{
		float t = (inMax == inMin) ? 0f : ((x - inMin) / (inMax - inMin));
		if (t < 0f)
		{
			t = 0f;
		}
		else if (t > 1f)
		{
			t = 1f;
		}
		return outMin + (outMax - outMin) * t;
	}

	/// <summary>
	/// The 2D rotation (about z) that turns the x axis onto the direction.
	/// </summary>
	public static Quaternion RotationFromDirection(Vector3 direction)
	{
		float angle = (float)(Math.Atan2(direction.y, direction.x) * (180.0 / Math.PI));
		return Quaternion.Euler(0f, 0f, angle);
	}

	/// <summary>
	/// Wall-clock timestamp in DateTime ticks (100 ns).
	/// </summary>
	public static long GetTimestamp()
	{
		return DateTime.UtcNow.Ticks;
	}
}

using System;

/// <summary>
/// Bit widths of ranged values, as StreamCodec writes them.
/// </summary>
public static class BitCounter
{
	/// <summary>
	/// Bits for an int in [min, max]: enough for max - min (0 when min == max).
	/// </summary>
	public static int IntBits(int min, int max)
	{
		if (max < min)
		{
			throw new ArgumentException("max < min");
		}
		ulong range = (ulong)(max - (long)min);
		int bits = 0;
		while (range != 0UL)
		{
			bits++;
			range >>= 1;
		}
		return bits;
	}

	/// <summary>
	/// Number of precision steps in [min, max]; a float is written as a step index 0..steps.
	/// </summary>
	public static uint FloatSteps(float min, float max, float precision)
	{
		if (!(precision > 0f) || max < min)
		{
			throw new ArgumentException("bad float range");
		}
		double steps = Math.Ceiling(((double)max - (double)min) / (double)precision - 1e-6);
		if (steps > uint.MaxValue)
		{
			throw new ArgumentException("float range too wide for its precision");
		}
		return steps < 0.0 ? 0u : (uint)steps;
	}

	/// <summary>
	/// Bits for a float in [min, max] quantized to precision.
	/// </summary>
	public static int FloatBits(float min, float max, float precision)
	{
		uint steps = BitCounter.FloatSteps(min, max, precision);
		int bits = 0;
		while (steps != 0u)
		{
			bits++;
			steps >>= 1;
		}
		return bits;
	}
}

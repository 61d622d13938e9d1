using System;

/// <summary>
/// Ranged ints and quantized floats on a StateStream, each in exactly the width BitCounter gives.
/// </summary>
public static class StreamCodec
{
	public static int ReadInt(this StateStream stream, int min, int max)
	{
		int bits = BitCounter.IntBits(min, max);
		return (int)(min + stream.ReadBits(bits));
	}

	/// <summary>
	/// A value outside [min, max] cannot round-trip, so it is refused.
	/// </summary>
	public static void WriteInt(this StateStream stream, int value, int min, int max)
	{
		if (value < min || value > max)
		{
			throw new ArgumentOutOfRangeException(nameof(value), value, "outside " + min + ".." + max);
		}
		stream.WriteBits((uint)(value - (long)min), BitCounter.IntBits(min, max));
	}

	public static float ReadFloat(this StateStream stream, float min, float max, float precision)
	{
		uint steps = BitCounter.FloatSteps(min, max, precision);
		uint index = stream.ReadBits(BitCounter.FloatBits(min, max, precision));
		if (index > steps)
		{
			index = steps;
		}
		double value = (double)min + index * (double)precision;
		return (float)Math.Min(value, (double)max);
	}

	/// <summary>
	/// The value is clamped to [min, max] and rounded to the nearest step of precision.
	/// </summary>
	public static void WriteFloat(this StateStream stream, float value, float min, float max, float precision)
	{
		uint steps = BitCounter.FloatSteps(min, max, precision);
		double index = Math.Round(((double)value - (double)min) / (double)precision);
		if (double.IsNaN(index) || index < 0.0)
		{
			index = 0.0;
		}
		if (index > steps)
		{
			index = steps;
		}
		stream.WriteBits((uint)index, BitCounter.FloatBits(min, max, precision));
	}
}

using System;
using System.Text;
using UnityEngine;

/// <summary>
/// Typed values on a StateStream. World numbers are fixed point at SerializationLimits.DefaultScale
/// (1/128 of a unit) inside the limits below; SizeTable gives the width of each kind.
/// </summary>
public static class ValueCodec
{
	/// <summary>
	/// Velocity components, units per second.
	/// </summary>
	public const float VelocityLimit = 512f;

	/// <summary>
	/// Position components, world units.
	/// </summary>
	public const float PositionLimit = 512f;

	/// <summary>
	/// Plain world floats such as speeds.
	/// </summary>
	public const float FloatLimit = 1024f;

	/// <summary>
	/// Components of a unit direction or normal.
	/// </summary>
	public const float DirectionLimit = 1f;

	/// <summary>
	/// Angles in degrees are wrapped into [0, 360).
	/// </summary>
	public const float FullTurn = 360f;

	public const int IdMin = -1;

	public const int IdMax = 254;

	public const int LayerMax = 31;

	public const int StringMaxBytes = 255;

	internal static int FixedBits(float limit)
	{
		int steps = (int)(limit * SerializationLimits.DefaultScale);
		return BitCounter.IntBits(-steps, steps);
	}

	private static void WriteFixed(StateStream stream, float value, float limit)
	{
		int steps = (int)(limit * SerializationLimits.DefaultScale);
		double scaled = Math.Round((double)value * SerializationLimits.DefaultScale);
		int fixedValue = double.IsNaN(scaled) ? 0 : (int)Math.Clamp(scaled, (-steps), steps);
		stream.WriteInt(fixedValue, -steps, steps);
	}

	private static float ReadFixed(StateStream stream, float limit)
	{
		int steps = (int)(limit * SerializationLimits.DefaultScale);
		return stream.ReadInt(-steps, steps) / SerializationLimits.DefaultScale;
	}

	public static Vector2 ReadVector2(this StateStream stream)
	{
		float x = ReadFixed(stream, VelocityLimit);
		float y = ReadFixed(stream, VelocityLimit);
		return new Vector2(x, y);
	}

	public static void WriteVector2(this StateStream stream, Vector2 value)
	{
		WriteFixed(stream, value.x, VelocityLimit);
		WriteFixed(stream, value.y, VelocityLimit);
	}

	public static float ReadFloat(this StateStream stream)
	{
		return ReadFixed(stream, FloatLimit);
	}

	public static void WriteFloat(this StateStream stream, float value)
	{
		WriteFixed(stream, value, FloatLimit);
	}

	public static Vector2 ReadPosition(this StateStream stream)
	{
		float x = ReadFixed(stream, PositionLimit);
		float y = ReadFixed(stream, PositionLimit);
		return new Vector2(x, y);
	}

	public static void WritePosition(this StateStream stream, Vector2 value)
	{
		WriteFixed(stream, value.x, PositionLimit);
		WriteFixed(stream, value.y, PositionLimit);
	}

	public static Vector2 ReadDirection(this StateStream stream)
	{
		float x = ReadFixed(stream, DirectionLimit);
		float y = ReadFixed(stream, DirectionLimit);
		return new Vector2(x, y);
	}

	public static void WriteDirection(this StateStream stream, Vector2 value)
	{
		WriteFixed(stream, value.x, DirectionLimit);
		WriteFixed(stream, value.y, DirectionLimit);
	}

	public static float ReadAngle(this StateStream stream)
	{
		int steps = (int)(FullTurn * SerializationLimits.DefaultScale);
		return stream.ReadInt(0, steps - 1) / SerializationLimits.DefaultScale;
	}

	/// <summary>
	/// Degrees; the angle comes back wrapped into [0, 360).
	/// </summary>
	public static void WriteAngle(this StateStream stream, float degrees)
	{
		int steps = (int)(FullTurn * SerializationLimits.DefaultScale);
		double wrapped = (double)degrees - Math.Floor((double)degrees / FullTurn) * FullTurn;
		double scaled = Math.Round(wrapped * SerializationLimits.DefaultScale);
		int fixedValue = (double.IsNaN(scaled) || double.IsInfinity(scaled)) ? 0 : ((int)scaled % steps);
		stream.WriteInt(fixedValue, 0, steps - 1);
	}

	public static int ReadInt(this StateStream stream)
	{
		return (int)stream.ReadBits(32);
	}

	public static void WriteInt(this StateStream stream, int value)
	{
		stream.WriteBits((uint)value, 32);
	}

	/// <summary>
	/// Ids of fighters and entities; -1 means none.
	/// </summary>
	public static int ReadId(this StateStream stream)
	{
		return stream.ReadInt(IdMin, IdMax);
	}

	public static void WriteId(this StateStream stream, int id)
	{
		stream.WriteInt(id, IdMin, IdMax);
	}

	public static int ReadLayer(this StateStream stream)
	{
		return stream.ReadInt(0, LayerMax);
	}

	public static void WriteLayer(this StateStream stream, int layer)
	{
		stream.WriteInt(layer, 0, LayerMax);
	}

	/// <summary>
	/// UTF-8 bytes after a one-byte length; null is written as empty.
	/// </summary>
	public static string ReadString(this StateStream stream)
	{
		int count = stream.ReadInt(0, StringMaxBytes);
		byte[] bytes = new byte[count];
		for (int i = 0; i < count; i++)
		{
			bytes[i] = (byte)stream.ReadBits(8);
		}
		return Encoding.UTF8.GetString(bytes);
	}

	public static void WriteString(this StateStream stream, string value)
	{
		byte[] bytes = Encoding.UTF8.GetBytes(value ?? string.Empty);
		stream.WriteInt(bytes.Length, 0, StringMaxBytes);
		for (int i = 0; i < bytes.Length; i++)
		{
			stream.WriteBits(bytes[i], 8);
		}
	}
}

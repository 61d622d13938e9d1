/*
 * Each method returns a bit count worked out from ValueCodec's limits through BitCounter, so
 * changing a limit also changes the width here. Only IntSize is a fixed 32, and StringSize alone
 * depends on its argument.
 */
using System.Text;

/// <summary>
/// Bit widths of the ValueCodec kinds, from the same limits the codec uses.
/// </summary>
public static class SizeTable
{
	public static int Vector2Size() => 2 * ValueCodec.FixedBits(ValueCodec.VelocityLimit);

	public static int FloatSize() => ValueCodec.FixedBits(ValueCodec.FloatLimit);

	public static int PositionSize() => 2 * ValueCodec.FixedBits(ValueCodec.PositionLimit);

	public static int DirectionSize() => 2 * ValueCodec.FixedBits(ValueCodec.DirectionLimit);

	public static int AngleSize() => BitCounter.IntBits(0, (int)(ValueCodec.FullTurn * SerializationLimits.DefaultScale) - 1);

	public static int IntSize() => 32;

	public static int IdSize() => BitCounter.IntBits(ValueCodec.IdMin, ValueCodec.IdMax);

	public static int LayerSize() => BitCounter.IntBits(0, ValueCodec.LayerMax);

	/// <summary>
	/// A null string counts as empty. The size is a length field sized for 0..StringMaxBytes plus 8
	/// bits per UTF-8 byte, so "hé" adds 24 bits to that field.
	/// </summary>
	public static int StringSize(string value) => BitCounter.IntBits(0, ValueCodec.StringMaxBytes) + 8 * Encoding.UTF8.GetByteCount(value ?? string.Empty);
}

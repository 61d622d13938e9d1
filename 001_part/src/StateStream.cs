using System;

/// <summary>
/// Bit stream over a byte buffer. Values are packed least significant bit first; the position is
/// counted in bits. A new stream holds SerializationLimits.BufferSize bytes for writing; a stream
/// made from received bytes reads them back.
/// </summary>
public class StateStream
{
	private readonly byte[] buffer;

	private int position;

	private int length;

	public StateStream()
	{
		this.buffer = new byte[SerializationLimits.BufferSize];
	}

	/// <summary>
	/// Stream for reading bytes taken from ToArray() on the other side.
	/// </summary>
	public StateStream(byte[] data)
	{
		this.buffer = (byte[])data.Clone();
		this.length = data.Length * 8;
	}

	/// <summary>
	/// Cursor in bits, shared by reading and writing.
	/// </summary>
	public int Position
	{
		get
		{
			return this.position;
		}
	}

	public void WriteBits(uint value, int count)
	{
		if (count < 0 || count > 32)
		{
			throw new ArgumentOutOfRangeException(nameof(count));
		}
		if (this.position + count > this.buffer.Length * 8)
		{
			throw new InvalidOperationException("StateStream is full");
		}
		for (int i = 0; i < count; i++)
		{
			int index = this.position >> 3;
			int bit = this.position & 7;
			if (((value >> i) & 1u) != 0)
			{
				this.buffer[index] |= (byte)(1 << bit);
			}
			else
			{
				this.buffer[index] &= (byte)~(1 << bit);
			}
			this.position++;
		}
		if (this.position > this.length)
		{
			this.length = this.position;
		}
	}

	public uint ReadBits(int count)
	{
		if (count < 0 || count > 32)
		{
			throw new ArgumentOutOfRangeException(nameof(count));
		}
		if (this.position + count > this.length)
		{
			throw new InvalidOperationException("StateStream has no more bits to read");
		}
		uint value = 0u;
		for (int i = 0; i < count; i++)
		{
			int index = this.position >> 3;
			int bit = this.position & 7;
			if ((this.buffer[index] & (1 << bit)) != 0)
			{
				value |= 1u << i;
			}
			this.position++;
		}
		return value;
	}

	public bool ReadBool()
	{
		return this.ReadBits(1) != 0u;
	}

	public void WriteBool(bool value)
	{
		this.WriteBits(value ? 1u : 0u, 1);
	}

	/// <summary>
	/// The bytes written so far (the last byte padded with zero bits).
	/// </summary>
	public byte[] ToArray()
	{
		byte[] result = new byte[(this.length + 7) / 8];
		Array.Copy(this.buffer, result, result.Length);
		return result;
	}
}

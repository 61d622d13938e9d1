/*
 * These structs each serialize themselves to a StateStream. Write puts the fields in a fixed
 * order, and Read takes them back in that same order. GetSize adds up the SizeTable widths of
 * those same fields. So a field that is added, removed or reordered must change all three methods
 * together, or every later value in the stream is misread. Enum values travel as plain ints, and
 * EntityEventInfo picks its payload type from the launch type it has just read.
 */
using UnityEngine;

/// <summary>
/// Payloads of the fight events that ActionRouter hands to the fighters.
/// </summary>
public struct BounceInfo : ISerializable
{
	public Vector2 myVel;

	public Vector2 normal;

	public void Read(StateStream stream)
	{
		this.myVel = stream.ReadVector2();
		// The normal uses the direction encoding while myVel keeps the full Vector2 form, and
		// Write and GetSize use the same pair of encodings.
		this.normal = stream.ReadDirection();
	}

	public void Write(StateStream stream)
	{
		stream.WriteVector2(this.myVel);
		stream.WriteDirection(this.normal);
	}

	public int GetSize()
	{
		return SizeTable.Vector2Size() + SizeTable.DirectionSize();
	}
}

public struct WeaponContactInfo : ISerializable
{
	public int myLayer;

	public int otherLayer;

	public Vector2 WeaponContactPoint;

	public Vector2 Normal;

	public void Read(StateStream stream)
	{
		this.myLayer = stream.ReadLayer();
		this.otherLayer = stream.ReadLayer();
		this.WeaponContactPoint = stream.ReadPosition();
		this.Normal = stream.ReadDirection();
	}

	public void Write(StateStream stream)
	{
		stream.WriteLayer(this.myLayer);
		stream.WriteLayer(this.otherLayer);
		stream.WritePosition(this.WeaponContactPoint);
		stream.WriteDirection(this.Normal);
	}

	public int GetSize()
	{
		// Two layers, one position and one direction, matching the four fields in the order Read
		// and Write handle them.
		return SizeTable.LayerSize() * 2 + SizeTable.PositionSize() + SizeTable.DirectionSize();
	}
}

/// <summary>
/// A hurt with its amount, the hit normal (not always unit length, so written as a vector) and
/// the contact point.
/// </summary>
public struct HurtInfo : ISerializable
{
	public int amount;

	public Vector2 normal;

	public Vector2 point;

	public void Read(StateStream stream)
	{
		this.amount = stream.ReadInt();
		// Unlike BounceInfo's normal, this one is read as a full Vector2, so a normal that is not
		// unit length keeps its length.
		this.normal = stream.ReadVector2();
		this.point = stream.ReadPosition();
	}

	public void Write(StateStream stream)
	{
		stream.WriteInt(this.amount);
		stream.WriteVector2(this.normal);
		stream.WritePosition(this.point);
	}

	public int GetSize()
	{
		return SizeTable.IntSize() + SizeTable.Vector2Size() + SizeTable.PositionSize();
	}
}

public struct ActionResultInfo : ISerializable
{
	public int amount;

	public void Read(StateStream stream)
	{
		this.amount = stream.ReadInt();
	}

	public void Write(StateStream stream)
	{
		stream.WriteInt(this.amount);
	}

	public int GetSize()
	{
		return SizeTable.IntSize();
	}
}

public struct AddBuffInfo : ISerializable
{
	public HitType kind;

	public int ticks;

	public int SenderId;

	public void Read(StateStream stream)
	{
		// The int is cast back to the enum without a range check, which mirrors the plain (int)
		// cast in Write.
		this.kind = (HitType)stream.ReadInt();
		this.ticks = stream.ReadInt();
		this.SenderId = stream.ReadInt();
	}

	public void Write(StateStream stream)
	{
		stream.WriteInt((int)this.kind);
		stream.WriteInt(this.ticks);
		stream.WriteInt(this.SenderId);
	}

	public int GetSize()
	{
		// Three ints: kind, ticks and SenderId.
		return SizeTable.IntSize() * 3;
	}
}

public struct RemoveBuffInfo : ISerializable
{
	public HitType kind;

	public void Read(StateStream stream)
	{
		this.kind = (HitType)stream.ReadInt();
	}

	public void Write(StateStream stream)
	{
		stream.WriteInt((int)this.kind);
	}

	public int GetSize()
	{
		return SizeTable.IntSize();
	}
}

public struct CreatePropInfo : ISerializable
{
	public int id;

	public int instanceId;

	public string prefabPath;

	public int SenderId;

	public Vector2 position;

	public void Read(StateStream stream)
	{
		this.id = stream.ReadInt();
		this.instanceId = stream.ReadInt();
		this.prefabPath = stream.ReadString();
		this.SenderId = stream.ReadInt();
		this.position = stream.ReadPosition();
	}

	public void Write(StateStream stream)
	{
		stream.WriteInt(this.id);
		stream.WriteInt(this.instanceId);
		stream.WriteString(this.prefabPath);
		stream.WriteInt(this.SenderId);
		stream.WritePosition(this.position);
	}

	public int GetSize()
	{
		// The string's size depends on prefabPath's contents, so GetSize only gives the right size
		// once the struct is filled.
		return SizeTable.IntSize() * 3 + SizeTable.StringSize(this.prefabPath) + SizeTable.PositionSize();
	}
}

public struct DestroyPropInfo : ISerializable
{
	public int instanceId;

	public void Read(StateStream stream)
	{
		this.instanceId = stream.ReadInt();
	}

	public void Write(StateStream stream)
	{
		stream.WriteInt(this.instanceId);
	}

	public int GetSize()
	{
		return SizeTable.IntSize();
	}
}

public struct ChangePropInfo : ISerializable
{
	public int instanceId;

	public int weaponType;

	public void Read(StateStream stream)
	{
		this.instanceId = stream.ReadInt();
		this.weaponType = stream.ReadInt();
	}

	public void Write(StateStream stream)
	{
		stream.WriteInt(this.instanceId);
		stream.WriteInt(this.weaponType);
	}

	public int GetSize()
	{
		return SizeTable.IntSize() * 2;
	}
}

/// <summary>
/// An event of a fighter's synced entity: its session id, its launch type and the entity's data
/// (null for the kinds that send none).
/// </summary>
public struct EntityEventInfo : ISerializable
{
	public int SessionId;

	public LaunchType Type;

	public ISerializable Data;

	public void Read(StateStream stream)
	{
		this.SessionId = stream.ReadInt();
		// The type is written as a ranged int in 0..TongQian, using BitCounter.IntBits of that
		// range; for example, a range of 0..5 would take 3 bits.
		this.Type = (LaunchType)StreamCodec.ReadInt(stream, 0, (int)LaunchType.TongQian);
		// CreateEvent gives an empty payload for the type, or null for kinds that send none, and
		// Read fills it in place. Write only skips Data when it is null, so the reader's null and
		// the writer's null must agree for each type.
		this.Data = SyncedEntityManager.CreateEvent(this.Type);
		if (this.Data != null)
		{
			this.Data.Read(stream);
		}
	}

	public void Write(StateStream stream)
	{
		stream.WriteInt(this.SessionId);
		StreamCodec.WriteInt(stream, (int)this.Type, 0, (int)LaunchType.TongQian);
		if (this.Data != null)
		{
			this.Data.Write(stream);
		}
	}

	public int GetSize()
	{
		// The session int, plus the type's bit width, plus the payload's own size, or 0 when there
		// is no payload.
		return SizeTable.IntSize() + BitCounter.IntBits(0, (int)LaunchType.TongQian) + ((this.Data != null) ? this.Data.GetSize() : 0);
	}
}

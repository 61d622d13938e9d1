/*
 * Defines the network messages and the snapshot and event payloads they carry, each written and
 * read field by field through StateStream codecs. Every message starts with NetMessage's Tick and
 * then its own fields in a fixed order. Read must therefore consume exactly what Write produced,
 * in the same order and with the same value ranges. GetSize adds up the same fields through
 * BitCounter and SizeTable and has to follow any change to Write. EntitySnapshotMessage bundles
 * four FighterSnapshots and a DayCycleSnapshot, and StateSnapshotMessage wraps an EventBatch of
 * three count-prefixed event lists.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// Common part of every network message. SenderSteamId is the sender's Steam id, stamped by MessageSender on
/// receipt (never written by the sender). Tick is a tick: the sender's tick on input messages, the
/// acknowledged input tick of the receiving member on snapshots.
/// </summary>
public abstract class NetMessage : ISerializable
{
	public ulong SenderSteamId;

	public int Tick;

	public virtual void Read(StateStream stream)
	{
		// Tick is read first, and every override calls base.Read before its own fields, as Write
		// does, so the tick always leads the body.
		this.Tick = ValueCodec.ReadInt(stream);
	}

	public virtual void Write(StateStream stream)
	{
		ValueCodec.WriteInt(stream, this.Tick);
	}

	public virtual int GetSize()
	{
		// Only the Tick; each override adds its own fields on top of this.
		return SizeTable.IntSize();
	}

	public static void WriteListOf<T>(StateStream stream, List<T> list) where T : ISerializable
	{
		// The count is range-coded in 0..1023, so a list is assumed to hold at most 1023 items;
		// ReadListOf reads it back with the same bounds.
		StreamCodec.WriteInt(stream, list.Count, 0, 1023);
		for (int i = 0; i < list.Count; i++)
		{
			list[i].Write(stream);
		}
	}

	public static List<T> ReadListOf<T>(StateStream stream) where T : ISerializable, new()
	{
		int count = StreamCodec.ReadInt(stream, 0, 1023);
		List<T> list = new List<T>(count);
		for (int i = 0; i < count; i++)
		{
			// A fresh item is made for each element through the new() constraint; for struct
			// events such as PhaseEvent, Read fills this local value before it is added.
			T item = new T();
			item.Read(stream);
			list.Add(item);
		}
		return list;
	}

	public static int ListSizeOf<T>(List<T> list) where T : ISerializable
	{
		// The count field comes first, then each element's own size, so an empty list costs only
		// the count.
		int size = BitCounter.IntBits(0, 1023);
		for (int i = 0; i < list.Count; i++)
		{
			size += list[i].GetSize();
		}
		return size;
	}
}

/// <summary>
/// Host → all: open the two selection boards.
/// </summary>
public class SetupMessage : NetMessage
{
}

/// <summary>
/// Host → all: the four fighters picked on the boards.
/// </summary>
public class FightsMessage : NetMessage
{
	public Character.CreateData LeftFirst;

	public Character.CreateData LeftSecond;

	public Character.CreateData RightFirst;

	public Character.CreateData RightSecond;

	public override void Read(StateStream stream)
	{
		base.Read(stream);
		// Same order as Write: left first, left second, right first, right second; swapping any
		// pair would put fighters into the wrong slots.
		this.LeftFirst = FightsMessage.ReadData(stream);
		this.LeftSecond = FightsMessage.ReadData(stream);
		this.RightFirst = FightsMessage.ReadData(stream);
		this.RightSecond = FightsMessage.ReadData(stream);
	}

	private static Character.CreateData ReadData(StateStream stream)
	{
		// Reads into a default value and returns it, so each slot gets its own filled copy.
		Character.CreateData data = default(Character.CreateData);
		data.Read(stream);
		return data;
	}

	public override void Write(StateStream stream)
	{
		base.Write(stream);
		this.LeftFirst.Write(stream);
		this.LeftSecond.Write(stream);
		this.RightFirst.Write(stream);
		this.RightSecond.Write(stream);
	}

	public override int GetSize()
	{
		return base.GetSize() + this.LeftFirst.GetSize() + this.LeftSecond.GetSize() + this.RightFirst.GetSize() + this.RightSecond.GetSize();
	}
}

/// <summary>
/// Host → all: a player's flow state changed.
/// </summary>
public class PlayerPhaseMessage : NetMessage
{
	public bool IsLeft;

	public a3ftgPlayer.PlayerPhase Phase;

	public override void Read(StateStream stream)
	{
		base.Read(stream);
		this.IsLeft = stream.ReadBool();
		// Phase is range-coded in 0..5, so no PlayerPhase value above 5 can be carried.
		this.Phase = (a3ftgPlayer.PlayerPhase)StreamCodec.ReadInt(stream, 0, 5);
	}

	public override void Write(StateStream stream)
	{
		base.Write(stream);
		stream.WriteBool(this.IsLeft);
		StreamCodec.WriteInt(stream, (int)this.Phase, 0, 5);
	}

	public override int GetSize()
	{
		return base.GetSize() + 1 + BitCounter.IntBits(0, 5);
	}
}

/// <summary>
/// Selection board input of one board (→ host, MomentNetSync.ReceiveState). IsLeft is the board side
/// (true = left); Up/Down/Left/Right are the stick, Jump is jump.
/// </summary>
public class ButtonMessage : NetMessage
{
	public bool IsLeft;

	public bool Up;

	public bool Down;

	public bool Left;

	public bool Right;

	public bool Confirm;

	public bool Cancel;

	public bool Jump;

	public override void Read(StateStream stream)
	{
		base.Read(stream);
		this.IsLeft = stream.ReadBool();
		this.Up = stream.ReadBool();
		this.Down = stream.ReadBool();
		this.Left = stream.ReadBool();
		this.Right = stream.ReadBool();
		this.Confirm = stream.ReadBool();
		this.Cancel = stream.ReadBool();
		this.Jump = stream.ReadBool();
	}

	public override void Write(StateStream stream)
	{
		base.Write(stream);
		stream.WriteBool(this.IsLeft);
		stream.WriteBool(this.Up);
		stream.WriteBool(this.Down);
		stream.WriteBool(this.Left);
		stream.WriteBool(this.Right);
		stream.WriteBool(this.Confirm);
		stream.WriteBool(this.Cancel);
		stream.WriteBool(this.Jump);
	}

	public override int GetSize()
	{
		// One unit per bool, eight in all; a new button field must be added to Read, Write and
		// this count together.
		return base.GetSize() + 8;
	}
}

/// <summary>
/// Fight input of one fighter (→ host, MomentNetSync.ReceiveEntity). FighterId is the fighter index,
/// Aim the aim, Fire/Reload/Interact/Special the buttons.
/// </summary>
public class EntityMessage : NetMessage
{
	/// <summary>
	/// The wire range is -1..3, and the default -1 lies inside it, so a message whose fighter was
	/// never set still encodes.
	/// </summary>
	public int FighterId = -1;

	public Vector2 Aim;

	public bool Fire;

	public bool Reload;

	public bool Interact;

	public bool Special;

	public override void Read(StateStream stream)
	{
		base.Read(stream);
		this.FighterId = StreamCodec.ReadInt(stream, -1, 3);
		this.Aim = ValueCodec.ReadVector2(stream);
		this.Fire = stream.ReadBool();
		this.Reload = stream.ReadBool();
		this.Interact = stream.ReadBool();
		this.Special = stream.ReadBool();
	}

	public override void Write(StateStream stream)
	{
		base.Write(stream);
		StreamCodec.WriteInt(stream, this.FighterId, -1, 3);
		ValueCodec.WriteVector2(stream, this.Aim);
		stream.WriteBool(this.Fire);
		stream.WriteBool(this.Reload);
		stream.WriteBool(this.Interact);
		stream.WriteBool(this.Special);
	}

	public override int GetSize()
	{
		// The tick, the fighter index range, the aim vector, and one unit for each of the four
		// bools.
		return base.GetSize() + BitCounter.IntBits(-1, 3) + SizeTable.Vector2Size() + 4;
	}
}

/// <summary>
/// Host → each member (unreliable): the four fighters' physics and the day/night cycle after a
/// fight step. A new message holds empty snapshots that apply nothing (PendingQueues fallback).
/// </summary>
public class EntitySnapshotMessage : NetMessage
{
	/// <summary>
	/// Each snapshot is built with its fighter index 0..3, so a message that is never read still
	/// names the right fighters; Read replaces these values from the stream.
	/// </summary>
	public FighterSnapshot LeftFirst = new FighterSnapshot(0);

	public FighterSnapshot LeftSecond = new FighterSnapshot(1);

	public FighterSnapshot RightFirst = new FighterSnapshot(2);

	public FighterSnapshot RightSecond = new FighterSnapshot(3);

	public DayCycleSnapshot DayCycle = new DayCycleSnapshot();

	public override void Read(StateStream stream)
	{
		base.Read(stream);
		// Fighter order must match Write, with DayCycle last.
		this.LeftFirst.Read(stream);
		this.LeftSecond.Read(stream);
		this.RightFirst.Read(stream);
		this.RightSecond.Read(stream);
		this.DayCycle.Read(stream);
	}

	public override void Write(StateStream stream)
	{
		base.Write(stream);
		this.LeftFirst.Write(stream);
		this.LeftSecond.Write(stream);
		this.RightFirst.Write(stream);
		this.RightSecond.Write(stream);
		this.DayCycle.Write(stream);
	}

	public override int GetSize()
	{
		return base.GetSize() + this.LeftFirst.GetSize() + this.LeftSecond.GetSize() + this.RightFirst.GetSize() + this.RightSecond.GetSize() + this.DayCycle.GetSize();
	}
}

/// <summary>
/// Host → each member (reliable): the events recorded in one host step.
/// </summary>
public class StateSnapshotMessage : NetMessage
{
	public EventBatch Events = new EventBatch();

	public override void Read(StateStream stream)
	{
		base.Read(stream);
		this.Events.Read(stream);
	}

	public override void Write(StateStream stream)
	{
		base.Write(stream);
		this.Events.Write(stream);
	}

	public override int GetSize()
	{
		return base.GetSize() + this.Events.GetSize();
	}
}

/// <summary>
/// Physics snapshot of one fighter (captured like PawnState.Create), applied on clients by
/// Character.ApplySnapshot, with the fighter's running actions and synced entities. When neither Standing nor
/// Ragdoll is set the client applies nothing of it.
/// </summary>
public class FighterSnapshot : ISerializable
{
	public int FighterId;

	public bool Standing;

	public bool Ragdoll;

	public int Facing;

	public Vector2 Aim;

	public Vector2 BodyPosition;

	public Vector2 BodyVelocity;

	public Vector2 WeaponPosition;

	public float WeaponAngle;

	public Vector2 WeaponVelocity;

	public float WeaponAngularVelocity;

	public Vector2 LeftFootPosition;

	public Vector2 RightFootPosition;

	public Vector2 HeadPosition;

	// the running actions: kind, remaining ticks, CreateData payload
	public List<HitType> ActionKinds = new List<HitType>();

	/// <summary>
	/// ActionKinds, ActionTicks and ActionData are parallel lists of equal length, and Write walks
	/// all three by ActionKinds.Count.
	/// </summary>
	public List<int> ActionTicks = new List<int>();

	public List<ISerializable> ActionData = new List<ISerializable>();

	// the live synced entities: session id, launch type, launch state, CaptureState payload
	public List<int> EntityIds = new List<int>();

	/// <summary>
	/// EntityIds, EntityTypes, EntityInits and EntityStates are parallel as well, and Write indexes
	/// all four by EntityIds.Count.
	/// </summary>
	public List<LaunchType> EntityTypes = new List<LaunchType>();

	public List<ISerializable> EntityInits = new List<ISerializable>();

	public List<ISerializable> EntityStates = new List<ISerializable>();

	public FighterSnapshot(int index)
	{
		this.FighterId = index;
	}

	public static FighterSnapshot Capture(Character fighter)
	{
		FighterSnapshot snapshot = new FighterSnapshot(fighter.GetId());
		// A fighter that is neither standing nor dead sends only the two false flags, followed by
		// its actions and entities.
		if (fighter.IsStanding())
		{
			snapshot.Standing = true;
			snapshot.Facing = fighter.GetFacing();
			snapshot.Aim = fighter.GetAim();
			snapshot.BodyPosition = fighter.transform.position;
			snapshot.BodyVelocity = fighter.Body().velocity;
			snapshot.WeaponPosition = fighter.Weapon.transform.position;
			snapshot.WeaponAngle = fighter.Weapon.transform.eulerAngles.z;
			snapshot.WeaponVelocity = fighter.Weapon.Body().velocity;
			snapshot.WeaponAngularVelocity = fighter.Weapon.Body().angularVelocity;
		}
		else if (fighter.IsDead())
		{
			snapshot.Ragdoll = true;
			snapshot.LeftFootPosition = fighter.HatPart.transform.position;
			snapshot.RightFootPosition = fighter.HeadPart.transform.position;
			snapshot.HeadPosition = fighter.TorsoPart.transform.position;
		}
		// Walks every kind from 0 up to _End exclusive, so kinds go out in ascending order and
		// never more than _End of them, which fits the 0.._End count range Write uses.
		for (HitType kind = 0; kind < HitType._End; kind++)
		{
			ActionBase4 action = fighter.GetActionRunner().Get(kind);
			if (action != null)
			{
				snapshot.ActionKinds.Add(kind);
				snapshot.ActionTicks.Add(action.RemainingTicks);
				snapshot.ActionData.Add(action.CreateData());
			}
		}
		// The ids are copied and sorted, so entities go out in ascending id order whatever order
		// the manager's map keeps.
		List<int> ids = new List<int>(fighter.GetEntityManager().GetEntities().Keys);
		ids.Sort();
		foreach (int id in ids)
		{
			SyncedEntity entity = fighter.GetEntityManager().Find(id);
			// An entry whose object no longer tests true is skipped, so the four entity lists gain
			// an element together or not at all.
			if (entity)
			{
				snapshot.EntityIds.Add(id);
				snapshot.EntityTypes.Add((LaunchType)entity.GetLaunchType());
				snapshot.EntityInits.Add(entity.GetInitState());
				snapshot.EntityStates.Add(entity.CaptureState());
			}
		}
		return snapshot;
	}

	public void Read(StateStream stream)
	{
		this.FighterId = StreamCodec.ReadInt(stream, 0, 3);
		this.Standing = stream.ReadBool();
		this.Ragdoll = stream.ReadBool();
		// Standing is tested before Ragdoll here just as in Write, which is why both flags are
		// written before either branch.
		if (this.Standing)
		{
			this.Facing = ValueCodec.ReadInt(stream);
			this.Aim = ValueCodec.ReadVector2(stream);
			this.BodyPosition = ValueCodec.ReadPosition(stream);
			this.BodyVelocity = ValueCodec.ReadVector2(stream);
			this.WeaponPosition = ValueCodec.ReadPosition(stream);
			this.WeaponAngle = ValueCodec.ReadAngle(stream);
			this.WeaponVelocity = ValueCodec.ReadVector2(stream);
			this.WeaponAngularVelocity = ValueCodec.ReadFloat(stream);
		}
		else if (this.Ragdoll)
		{
			this.LeftFootPosition = ValueCodec.ReadPosition(stream);
			this.RightFootPosition = ValueCodec.ReadPosition(stream);
			this.HeadPosition = ValueCodec.ReadPosition(stream);
		}
		// The action count and each kind share the 0.._End range, and each payload is a new
		// instance made for its kind and then read.
		int count = StreamCodec.ReadInt(stream, 0, (int)HitType._End);
		for (int i = 0; i < count; i++)
		{
			HitType kind = (HitType)StreamCodec.ReadInt(stream, 0, (int)HitType._End);
			this.ActionKinds.Add(kind);
			this.ActionTicks.Add(ValueCodec.ReadInt(stream));
			this.ActionData.Add(FighterSnapshot.ReadPayload(stream, ActionRunner.CreateData(kind)));
		}
		// The entity count uses the plain int codec, not a range as the action count does.
		count = ValueCodec.ReadInt(stream);
		for (int i = 0; i < count; i++)
		{
			this.EntityIds.Add(ValueCodec.ReadInt(stream));
			LaunchType type = (LaunchType)StreamCodec.ReadInt(stream, 0, (int)LaunchType.TongQian);
			this.EntityTypes.Add(type);
			// The init and state payloads are created per launch type (true for init, false for
			// state) and read in that order, matching Write.
			this.EntityInits.Add(FighterSnapshot.ReadPayload(stream, SyncedEntityManager.CreateState(type, true)));
			this.EntityStates.Add(FighterSnapshot.ReadPayload(stream, SyncedEntityManager.CreateState(type, false)));
		}
	}

	// a null payload (the kind carries none) reads nothing
	private static ISerializable ReadPayload(StateStream stream, ISerializable payload)
	{
		if (payload != null)
		{
			payload.Read(stream);
		}
		return payload;
	}

	public void Write(StateStream stream)
	{
		StreamCodec.WriteInt(stream, this.FighterId, 0, 3);
		stream.WriteBool(this.Standing);
		stream.WriteBool(this.Ragdoll);
		if (this.Standing)
		{
			ValueCodec.WriteInt(stream, this.Facing);
			ValueCodec.WriteVector2(stream, this.Aim);
			ValueCodec.WritePosition(stream, this.BodyPosition);
			ValueCodec.WriteVector2(stream, this.BodyVelocity);
			ValueCodec.WritePosition(stream, this.WeaponPosition);
			ValueCodec.WriteAngle(stream, this.WeaponAngle);
			ValueCodec.WriteVector2(stream, this.WeaponVelocity);
			ValueCodec.WriteFloat(stream, this.WeaponAngularVelocity);
		}
		else if (this.Ragdoll)
		{
			ValueCodec.WritePosition(stream, this.LeftFootPosition);
			ValueCodec.WritePosition(stream, this.RightFootPosition);
			ValueCodec.WritePosition(stream, this.HeadPosition);
		}
		StreamCodec.WriteInt(stream, this.ActionKinds.Count, 0, (int)HitType._End);
		for (int i = 0; i < this.ActionKinds.Count; i++)
		{
			StreamCodec.WriteInt(stream, (int)this.ActionKinds[i], 0, (int)HitType._End);
			ValueCodec.WriteInt(stream, this.ActionTicks[i]);
			// A null payload writes nothing, so the stream stays aligned only when
			// ActionRunner.CreateData returns null for exactly the kinds whose captured payload is
			// null.
			if (this.ActionData[i] != null)
			{
				this.ActionData[i].Write(stream);
			}
		}
		ValueCodec.WriteInt(stream, this.EntityIds.Count);
		for (int i = 0; i < this.EntityIds.Count; i++)
		{
			ValueCodec.WriteInt(stream, this.EntityIds[i]);
			StreamCodec.WriteInt(stream, (int)this.EntityTypes[i], 0, (int)LaunchType.TongQian);
			// The same rule holds for entities: SyncedEntityManager.CreateState must return null
			// on read for the same launch types whose init or state is null here.
			if (this.EntityInits[i] != null)
			{
				this.EntityInits[i].Write(stream);
			}
			if (this.EntityStates[i] != null)
			{
				this.EntityStates[i].Write(stream);
			}
		}
	}

	public int GetSize()
	{
		// The fighter index range plus one unit for each of the two flags.
		int size = BitCounter.IntBits(0, 3) + 2;
		if (this.Standing)
		{
			// Facing as an int, three vectors (aim, body velocity and weapon velocity), two
			// positions, the weapon angle and the angular velocity float, matching Write's
			// standing branch.
			size += SizeTable.IntSize() + SizeTable.Vector2Size() * 3 + SizeTable.PositionSize() * 2 + SizeTable.AngleSize() + SizeTable.FloatSize();
		}
		else if (this.Ragdoll)
		{
			size += SizeTable.PositionSize() * 3;
		}
		// The range term counts the action count plus one kind per action, the int term counts the
		// entity count plus one tick per action and one id per entity, and the last term is one
		// launch type per entity; with 2 actions and 1 entity that gives 3 range fields, 4 ints
		// and 1 launch type before payloads.
		size += BitCounter.IntBits(0, (int)HitType._End) * (1 + this.ActionKinds.Count) + SizeTable.IntSize() * (1 + this.ActionKinds.Count + this.EntityIds.Count) + BitCounter.IntBits(0, (int)LaunchType.TongQian) * this.EntityIds.Count;
		foreach (ISerializable payload in this.ActionData)
		{
			size += (payload != null) ? payload.GetSize() : 0;
		}
		// Init and state payloads are summed in one pass, and null payloads add nothing because
		// they write nothing.
		foreach (ISerializable payload in this.EntityInits.Concat(this.EntityStates))
		{
			size += (payload != null) ? payload.GetSize() : 0;
		}
		return size;
	}
}

/// <summary>
/// Day/night cycle snapshot: the phase timer and the state.
/// </summary>
public class DayCycleSnapshot : ISerializable
{
	public int PhaseTimer;

	public BattleDayCycle.DayPhase State;

	public static DayCycleSnapshot Capture(BattleDayCycle cycle)
	{
		DayCycleSnapshot snapshot = new DayCycleSnapshot();
		// Reads the cycle's phaseTimer field directly and its state through GetState.
		snapshot.PhaseTimer = cycle.phaseTimer;
		snapshot.State = cycle.GetState();
		return snapshot;
	}

	public void Read(StateStream stream)
	{
		this.PhaseTimer = ValueCodec.ReadInt(stream);
		// State is range-coded in 0..4, so DayPhase values must fit in five entries.
		this.State = (BattleDayCycle.DayPhase)StreamCodec.ReadInt(stream, 0, 4);
	}

	public void Write(StateStream stream)
	{
		ValueCodec.WriteInt(stream, this.PhaseTimer);
		StreamCodec.WriteInt(stream, (int)this.State, 0, 4);
	}

	public int GetSize()
	{
		return SizeTable.IntSize() + BitCounter.IntBits(0, 4);
	}
}

/// <summary>
/// The events of one host step: fight events, day/night events, selection events. Capture
/// copies the dispatcher's lists, which are cleared right after the broadcast.
/// </summary>
public class EventBatch : ISerializable
{
	public List<EntityRecord> FightEvents = new List<EntityRecord>();

	public List<PhaseEvent> PhaseEvents = new List<PhaseEvent>();

	public List<CardEvent> CardEvents = new List<CardEvent>();

	public static EventBatch Capture(InputDispatcher dispatcher)
	{
		EventBatch batch = new EventBatch();
		// The copies are shallow: the EntityRecord values are copied, but any payload objects they
		// reference stay shared with the dispatcher's records.
		batch.FightEvents = new List<EntityRecord>(dispatcher.FightEvents());
		batch.PhaseEvents = new List<PhaseEvent>(dispatcher.PhaseEvents());
		batch.CardEvents = new List<CardEvent>(dispatcher.CardEvents());
		return batch;
	}

	public void Read(StateStream stream)
	{
		// The fight, phase and card lists are read in the order Write sends them, and each list
		// carries its own 0..1023 count.
		this.FightEvents = NetMessage.ReadListOf<EntityRecord>(stream);
		this.PhaseEvents = NetMessage.ReadListOf<PhaseEvent>(stream);
		this.CardEvents = NetMessage.ReadListOf<CardEvent>(stream);
	}

	public void Write(StateStream stream)
	{
		NetMessage.WriteListOf(stream, this.FightEvents);
		NetMessage.WriteListOf(stream, this.PhaseEvents);
		NetMessage.WriteListOf(stream, this.CardEvents);
	}

	public int GetSize()
	{
		// Three count fields plus every element's size, matching the three lists of Write.
		return NetMessage.ListSizeOf(this.FightEvents) + NetMessage.ListSizeOf(this.PhaseEvents) + NetMessage.ListSizeOf(this.CardEvents);
	}
}

using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Kinds of day/night cycle events recorded by BattleDayCycle on the host and replayed by
/// MomentDispatcher.ProcessPhaseEvents.
/// </summary>
public enum PhaseEventType
{
	ToDay,
	FadeInNight,
	PubgDown,
	Attack,
	FadeInDay
}

/// <summary>
/// What a selection board asked for (PlayerSelectPanel.HandleInput → CardCommands).
/// </summary>
public enum ActionType
{
	Move,
	Confirm,
	Cancel
}

/// <summary>
/// One day/night cycle event. id is the fighter index for Attack, otherwise 0.
/// </summary>
public struct PhaseEvent : ISerializable
{
	public PhaseEventType Type;

	public int id;

	/// <summary>
	/// Tick at which the event was recorded (debug logs only, not on the wire).
	/// </summary>
	public int Tick;

	public void Read(StateStream stream)
	{
		this.Type = (PhaseEventType)StreamCodec.ReadInt(stream, 0, 4);
		this.id = StreamCodec.ReadInt(stream, 0, 3);
	}

	public void Write(StateStream stream)
	{
		StreamCodec.WriteInt(stream, (int)this.Type, 0, 4);
		StreamCodec.WriteInt(stream, this.id, 0, 3);
	}

	public int GetSize()
	{
		return BitCounter.IntBits(0, 4) + BitCounter.IntBits(0, 3);
	}
}

/// <summary>
/// One selection board event. isHost is the board's side (PlayerSelectPanel.IsLeftSide, true on
/// the left/host board); index is a grid slot (-1 = none); target the pick position (0/1, -1 = none).
/// </summary>
public struct CardEvent : ISerializable
{
	public ActionType Type;

	public bool isHost;

	public int index;

	public int target;

	/// <summary>
	/// Tick at which the event was recorded (debug logs only, not on the wire).
	/// </summary>
	public int Tick;

	public void Read(StateStream stream)
	{
		this.Type = (ActionType)StreamCodec.ReadInt(stream, 0, 2);
		this.isHost = stream.ReadBool();
		this.index = StreamCodec.ReadInt(stream, -1, 63);
		this.target = StreamCodec.ReadInt(stream, -1, 1);
	}

	public void Write(StateStream stream)
	{
		StreamCodec.WriteInt(stream, (int)this.Type, 0, 2);
		stream.WriteBool(this.isHost);
		StreamCodec.WriteInt(stream, this.index, -1, 63);
		StreamCodec.WriteInt(stream, this.target, -1, 1);
	}

	public int GetSize()
	{
		return BitCounter.IntBits(0, 2) + 1 + BitCounter.IntBits(-1, 63) + BitCounter.IntBits(-1, 1);
	}
}

/// <summary>
/// Records the events of one deterministic host step: fight events (EntityRecord), day/night
/// events (PhaseEvent) and selection events (CardEvent). The host opens it (SetLocked(false)) before a
/// step, processes and broadcasts what was recorded, then clears it (Clear()). While locked, and
/// always on clients, nothing is recorded.
/// </summary>
public class InputDispatcher
{
	private static InputDispatcher instance;

	private bool locked = true;

	private readonly List<EntityRecord> fightEvents = new List<EntityRecord>();

	private readonly List<PhaseEvent> phaseEvents = new List<PhaseEvent>();

	private readonly List<CardEvent> cardEvents = new List<CardEvent>();

	public static InputDispatcher Instance()
	{
		if (InputDispatcher.instance == null)
		{
			InputDispatcher.instance = new InputDispatcher();
		}
		return InputDispatcher.instance;
	}

	/// <summary>
	/// Drops every recorded event and locks recording (used when a session restarts).
	/// </summary>
	public static void ResetInstance()
	{
		InputDispatcher.instance = null;
	}

	public void SetLocked(bool value)
	{
		this.locked = value;
	}

	public List<EntityRecord> FightEvents()
	{
		return this.fightEvents;
	}

	public List<PhaseEvent> PhaseEvents()
	{
		return this.phaseEvents;
	}

	public List<CardEvent> CardEvents()
	{
		return this.cardEvents;
	}

	public void Clear()
	{
		this.fightEvents.Clear();
		this.phaseEvents.Clear();
		this.cardEvents.Clear();
	}

	private static int CurrentTick()
	{
		if (MomentDriver.Instance())
		{
			return MomentDriver.Instance().FrameCount();
		}
		if (NetworkDriver.Instance())
		{
			return NetworkDriver.Instance().CurrentTick();
		}
		return 0;
	}

	/// <summary>
	/// Records a day/night cycle event.
	/// </summary>
	public static void RecordPhase(PhaseEventType type, int id)
	{
		InputDispatcher dispatcher = InputDispatcher.Instance();
		if (dispatcher.locked)
		{
			return;
		}
		PhaseEvent phaseEvent = default(PhaseEvent);
		phaseEvent.Type = type;
		phaseEvent.id = id;
		phaseEvent.Tick = InputDispatcher.CurrentTick();
		dispatcher.phaseEvents.Add(phaseEvent);
	}

	/// <summary>
	/// Records a selection board event.
	/// </summary>
	public static void RecordCardEvent(PlayerSelectPanel panel, ActionType type, int index, int target)
	{
		InputDispatcher dispatcher = InputDispatcher.Instance();
		if (dispatcher.locked)
		{
			return;
		}
		CardEvent cardEvent = default(CardEvent);
		cardEvent.Type = type;
		cardEvent.isHost = panel.IsLeftSide;
		cardEvent.index = index;
		cardEvent.target = target;
		cardEvent.Tick = InputDispatcher.CurrentTick();
		dispatcher.cardEvents.Add(cardEvent);
	}

	/// <summary>
	/// Records a fight event of a fighter with its payload (null for the kinds without one).
	/// </summary>
	public static void RecordFightEvent(Character owner, FightEventType type, ISerializable info)
	{
		InputDispatcher dispatcher = InputDispatcher.Instance();
		if (dispatcher.locked)
		{
			return;
		}
		EntityRecord record = default(EntityRecord);
		record.EntityId = owner.GetId();
		record.PayloadKind = type;
		record.Payload = info;
		record.TickStamp = InputDispatcher.CurrentTick();
		dispatcher.fightEvents.Add(record);
	}
}

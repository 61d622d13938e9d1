using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

/// <summary>
/// Runs the timed actions (statuses) of one mover: makes the action class marked with
/// [Action(kind)] for a kind, sets its ticks (seconds * 60), begins it with its data, attaches it,
/// steps it once per simulation step and stops it when Step() reports the end.
/// </summary>
public class ActionRunner
{
	public const int TicksPerSecond = 60;

	private static Dictionary<HitType, Type> actionTypes;

	private readonly IMover owner;

	private readonly List<ActionBase4> actions = new List<ActionBase4>();

	private readonly List<HitType> kinds = new List<HitType>();

	/// <summary>
	/// Called with the kind of each action that stopped (ended or replaced).
	/// </summary>
	public Action<HitType> Stopped;

	public ActionRunner(IMover owner)
	{
		this.owner = owner;
	}

	/// <summary>
	/// The action class marked for a kind, or null.
	/// </summary>
	public static Type GetActionType(HitType kind)
	{
		if (ActionRunner.actionTypes == null)
		{
			Dictionary<HitType, Type> found = new Dictionary<HitType, Type>();
			foreach (Type type in typeof(ActionBase4).Assembly.GetTypes())
			{
				if (type.IsAbstract || !typeof(ActionBase4).IsAssignableFrom(type))
				{
					continue;
				}
				ActionAttribute attribute = type.GetCustomAttribute<ActionAttribute>();
				if (attribute != null)
				{
					found[attribute.Kind] = type;
				}
			}
			ActionRunner.actionTypes = found;
		}
		Type result;
		ActionRunner.actionTypes.TryGetValue(kind, out result);
		return result;
	}

	public static ActionBase4 CreateAction(HitType kind)
	{
		Type type = ActionRunner.GetActionType(kind);
		if (type == null)
		{
			throw new ArgumentException("No action class is marked for " + kind);
		}
		return (ActionBase4)Activator.CreateInstance(type);
	}

	public static int SecondsToTicks(float seconds)
	{
		return Mathf.RoundToInt(seconds * ActionRunner.TicksPerSecond);
	}

	/// <summary>
	/// Starts the action of a kind for some seconds; a running action of the same kind is stopped
	/// first.
	/// </summary>
	public void Start(HitType kind, float seconds, ISerializable data)
	{
		this.Stop(kind);
		ActionBase4 action = ActionRunner.CreateAction(kind);
		action.SetTicks(ActionRunner.SecondsToTicks(seconds));
		action.Begin(data);
		action.Attach(this.owner);
		this.actions.Add(action);
		this.kinds.Add(kind);
	}

	/// <summary>
	/// One simulation step of every running action.
	/// </summary>
	public void Step()
	{
		ActionBase4[] running = this.actions.ToArray();
		foreach (ActionBase4 action in running)
		{
			if (this.actions.Contains(action) && action.Step())
			{
				this.StopAt(this.actions.IndexOf(action));
			}
		}
	}

	public ActionBase4 Get(HitType kind)
	{
		int index = this.kinds.IndexOf(kind);
		return (index < 0) ? null : this.actions[index];
	}

	public bool Has(HitType kind)
	{
		return this.kinds.Contains(kind);
	}

	public void Stop(HitType kind)
	{
		int index = this.kinds.IndexOf(kind);
		if (index >= 0)
		{
			this.StopAt(index);
		}
	}

	public void StopAll()
	{
		while (this.actions.Count > 0)
		{
			this.StopAt(this.actions.Count - 1);
		}
	}

	/// <summary>
	/// Hands an event of a synced entity of the owner to every running action.
	/// </summary>
	public void OnEvent(SyncedEntity entity)
	{
		foreach (ActionBase4 action in this.actions.ToArray())
		{
			action.OnEvent(entity);
		}
	}

	// An empty CreateData payload of a kind to read a snapshot into; null where CreateData gives none.
	public static ISerializable CreateData(HitType kind)
	{
		switch (kind)
		{
		case HitType.ChargeShot:
			return default(ChargeShotAction.ChargeData);
		case HitType.PoisonRed:
			return default(PoisonCloudAction.CloudData);
		case HitType.GuanDaoAdvance:
			return default(SweepDamageAction.SweepData);
		case HitType.SpinningDamage:
			return default(SpinningDamageAction.SpinData);
		case HitType.Toggle:
			return default(ToggleAction.ToggleData);
		case HitType.Jian:
			return default(SwordRingAction.RingData);
		case HitType.QKYZ:
			return default(ChainHitAction.ChainData);
		case HitType.RotatingBlast:
			return default(RotatingBlastAction.BlastData);
		default:
			return null;
		}
	}

	// A client takes the host's running actions: one it does not run is started for its remaining
	// ticks with the snapshot's data (if its kind sends any), each gets its data, and one the host
	// does not run is stopped.
	public void Apply(List<HitType> kinds, List<int> ticks, List<ISerializable> data)
	{
		foreach (HitType kind in this.kinds.ToArray())
		{
			if (!kinds.Contains(kind))
			{
				this.Stop(kind);
			}
		}
		for (int i = 0; i < kinds.Count; i++)
		{
			ActionBase4 action = this.Get(kinds[i]);
			if (action == null)
			{
				action = ActionRunner.CreateAction(kinds[i]);
				action.SetTicks(ticks[i]);
				if (data[i] != null)
				{
					action.Begin(data[i]);
				}
				action.Attach(this.owner);
				this.actions.Add(action);
				this.kinds.Add(kinds[i]);
			}
			action.ApplyData(data[i]);
		}
	}

	private void StopAt(int index)
	{
		ActionBase4 action = this.actions[index];
		HitType kind = this.kinds[index];
		this.actions.RemoveAt(index);
		this.kinds.RemoveAt(index);
		action.Stop();
		if (this.Stopped != null)
		{
			this.Stopped(kind);
		}
	}
}

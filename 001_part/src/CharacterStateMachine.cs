using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A state of a CharacterStateMachine: Enter when it becomes current, Update every frame while it
/// is, Exit when it is left. GetMachine() is the machine, ChangeState(type) changes to another state.
/// </summary>
public abstract class CharacterState
{
	private CharacterStateMachine machine;

	internal void Attach(CharacterStateMachine owner)
	{
		this.machine = owner;
	}

	public CharacterStateMachine GetMachine()
	{
		return this.machine;
	}

	public void ChangeState(Type stateType)
	{
		this.machine.ChangeState(stateType);
	}

	public abstract void Enter();

	public abstract void Exit();

	public abstract void Update();
}

/// <summary>
/// Runs one CharacterState at a time for its Owner; states are made on first use and kept.
/// </summary>
public class CharacterStateMachine : MonoBehaviour
{
	public GameObject Owner;

	private readonly Dictionary<Type, CharacterState> states = new Dictionary<Type, CharacterState>();

	private CharacterState current;

	public void ChangeState(Type stateType)
	{
		CharacterState next;
		if (!this.states.TryGetValue(stateType, out next))
		{
			next = (CharacterState)Activator.CreateInstance(stateType);
			next.Attach(this);
			this.states.Add(stateType, next);
		}
		if (this.current != null)
		{
			this.current.Exit();
		}
		this.current = next;
		this.current.Enter();
	}

	public void ChangeState<T>() where T : CharacterState
	{
		this.ChangeState(typeof(T));
	}

	private void Awake()
	{
		if (!this.Owner)
		{
			this.Owner = base.gameObject;
		}
	}

	private void Update()
	{
		if (this.current != null)
		{
			this.current.Update();
		}
	}
}

/*
 * Base class for networked entities. Initialize stores the session id, launch type, init state and
 * owner, and then calls OnInitialize, so subclasses can read them there. Subclasses supply
 * capture, restore, finish and release. SendEvent routes their events through the owner's entity
 * manager, tagged with session id and launch type.
 */
using UnityEngine;

public abstract class SyncedEntity : MonoBehaviour
{
	protected abstract void OnInitialize();

	public abstract void OnActivate();

	public abstract void OnRelease();

	public abstract ISerializable CaptureState();

	public abstract void RestoreState(ISerializable data);

	public abstract bool IsFinished();

	public Character GetOwner()
	{
		return this.owner;
	}

	public int GetSessionId()
	{
		return this.sessionId;
	}

	public int GetLaunchType()
	{
		return this.launchType;
	}

	public void SetLaunchType(int value)
	{
		this.launchType = value;
	}

	public ISerializable GetInitState()
	{
		return this.initState;
	}

	public void Initialize(int sessionId, int launchType, ISerializable state, Character owner)
	{
		this.sessionId = sessionId;
		this.SetLaunchType(launchType);
		this.initState = state;
		this.owner = owner;
		this.OnInitialize();
	}

	public virtual void OnTick()
	{
	}

	public virtual void ApplyResult(ISerializable result)
	{
	}

	protected void SendEvent(ISerializable data)
	{
		this.owner.GetEntityManager().SendEvent(this.sessionId, this.GetLaunchType(), data);
	}

	private int sessionId;

	private int launchType;

	private ISerializable initState;

	protected Character owner;
}

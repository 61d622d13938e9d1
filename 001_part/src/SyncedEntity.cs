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

	public int GetSlotIndex()
	{
		return this.slotIndex;
	}

	public void SetSlotIndex(int value)
	{
		this.slotIndex = value;
	}

	public ISerializable GetState()
	{
		return this.initState;
	}

	public void Initialize(int sessionId, int slotIndex, ISerializable state, Character owner)
	{
		this.sessionId = sessionId;
		this.SetSlotIndex(slotIndex);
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
		this.owner.GetEntityManager().vx(this.sessionId, this.GetSlotIndex(), data);
	}

	private int sessionId;

	private int slotIndex;

	private ISerializable initState;

	protected Character owner;
}

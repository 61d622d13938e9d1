/// <summary>
/// Base class for timed actions. An action has a priority, serialized data and a tick budget, and is attachable to <see cref="IMover"/> instances.
/// </summary>
public abstract partial class ActionBase4
{
    private int priority;
    private ISerializable data;
    private int totalTicks;
    private int remainingTicks = -1;
    protected IMover owner;

    public int Priority
    {
        get { return priority; }
        set { priority = value; }
    }

    public ISerializable Data
    {
        get { return data; }
        private set { data = value; }
    }

    public int TotalTicks { get { return totalTicks; } }

    public int RemainingTicks { get { return remainingTicks; } }

    public int ElapsedTicks { get { return totalTicks - remainingTicks; } }

    public void SetTicks(int ticks)
    {
        remainingTicks = ticks;
        totalTicks = ticks;
    }

    public void Begin(ISerializable actionData)
    {
        Data = actionData;
        OnDataChanged(actionData);
    }

    public void Attach(IMover mover)
    {
        owner = mover;
        OnAttached();
    }

    public bool Step()
    {
        // Duration based effect
        --remainingTicks;

        if (remainingTicks <= 0)
            return true;

        return OnTick();
    }

    public void Stop()
    {
        OnDetach();
    }

    /// <summary>
    /// Called after attached to the owner
    /// </summary>
    protected abstract void OnAttached();

    /// <summary>
    /// Called when new data was assigned
    /// </summary>
    protected abstract void OnDataChanged(ISerializable actionData);

    /// <summary>
    /// Called ticking every logic frame
    /// </summary>
    /// <returns>True if the action should end</returns>
    protected abstract bool OnTick();

    /// <summary>
    /// Called when the action is stopped
    /// </summary>
    protected abstract void OnDetach();

    public virtual void OnCancel()
    {
    }

    /// <summary>
    /// Gather state of the action
    /// </summary>
    public virtual ISerializable CreateData()
    {
        return null;
    }

    /// <summary>
    /// Apply previously gathered state
    /// </summary>
    public virtual void ApplyData(ISerializable actionData)
    {
    }

    /// <summary>
    /// We received an event from a synced entity
    /// </summary>
    public virtual void OnEvent(SyncedEntity entity)
    {
    }
}

/// <summary>
/// Action without any effect
/// </summary>
[Action(HitType.PoisonGreen)]
public class NoOpAction : ActionBase4
{
    protected override void OnAttached()
    {
    }

    protected override void OnDataChanged(ISerializable actionData)
    {
    }

    /// <summary>
    /// Never asks to end, so the action lasts until the tick budget from SetTicks runs out or Stop
    /// is called.
    /// </summary>
    protected override bool OnTick()
    {
        return false;
    }

    protected override void OnDetach()
    {
    }
}

/// <summary>
/// Freezes the character in place
/// </summary>
[Action(HitType.Shock)]
public class FreezeAction : ActionBase4
{
    private Character character;

    protected override void OnAttached()
    {
        // A hard cast, so the owner must be a Character. The input lock, the frozen flag and the
        // kinematic body all hold until OnDetach clears them.
        character = (Character)owner;
        character.SetInputLocked(true);
        character.SetFrozen(true);
        character.Body().isKinematic = true;
    }

    protected override void OnDataChanged(ISerializable actionData)
    {
    }

    /// <summary>
    /// Never ends itself; the tick budget decides how long the freeze lasts.
    /// </summary>
    protected override bool OnTick()
    {
        return false;
    }

    protected override void OnDetach()
    {
        character.SetFrozen(false);
        character.SetInputLocked(false);
        character.Body().isKinematic = false;
    }
}

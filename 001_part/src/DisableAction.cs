/// <summary>
/// Disables the character's control while active
/// </summary>
[Action(HitType.IgnoreInput)]
public class DisableAction : ActionBase4
{
    private Character character;

    protected override void OnAttached()
    {
        // A soft cast: an owner that is not a Character gets no control change, and the null check
        // in OnDetach then skips the restore too. Control comes back only when the tick budget
        // ends or Stop is called.
        character = owner as Character;
        if (character != null)
        {
            character.SetControlEnabled(false);
        }
    }

    protected override void OnDataChanged(ISerializable actionData)
    {
    }

    protected override bool OnTick()
    {
        return false;
    }

    protected override void OnDetach()
    {
        if (character != null)
        {
            character.SetControlEnabled(true);
        }
    }
}

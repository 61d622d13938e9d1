/// <summary>
/// Stays active until a number of hits were counted
/// </summary>
[Action(HitType.BowAdvance)]
public class CountdownHitAction : ActionBase4
{
    /// <summary>
    /// Five Arrow events end the action. The count is set on attach and is not part of the synced
    /// data.
    /// </summary>
    private const int HitCount = 5;

    private int remainingHits;
    private BowAnimator bowAnimator;
    private Character character;

    protected override void OnAttached()
    {
        character = (Character)owner;
        bowAnimator = character.Weapon.GetComponentInChildren<BowAnimator>();
        // The bow effects stay on for the whole life of the action and are turned off in OnDetach.
        bowAnimator.SetEffectsActive(true);
        remainingHits = HitCount;
    }

    protected override void OnDataChanged(ISerializable actionData)
    {
    }

    public override ISerializable CreateData()
    {
        // Returns the base null, so no hit count travels with the state.
        return base.CreateData();
    }

    public override void ApplyData(ISerializable actionData)
    {
        // Ignores the passed data and redraws the indicator from the local count.
        character.GetIndicator().Show(true, remainingHits, 0f);
    }

    protected override bool OnTick()
    {
        if (remainingHits <= 0)
            return true;

        character.GetIndicator().Show(true, remainingHits, 0f);
        return false;
    }

    protected override void OnDetach()
    {
        bowAnimator.SetEffectsActive(false);
        character.GetIndicator().Show(false, 0, 0f);
    }

    public override void OnEvent(SyncedEntity entity)
    {
        // Only plain Arrow launches count; the ArmorArrow launches from ChargeShotAction do not.
        if (entity.GetLaunchType() == (int)LaunchType.Arrow)
        {
            --remainingHits;
        }
    }
}

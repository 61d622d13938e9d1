/// <summary>
/// Stays active until a number of chain hits were counted
/// </summary>
[Action(HitType.QKYZ)]
public class ChainHitAction : ActionBase4
{
    private const int HitCount = 6;

    private int remainingHits;
    private Character character;

    protected override void OnAttached()
    {
        character = (Character)owner;
        remainingHits = HitCount;
    }

    protected override void OnDataChanged(ISerializable actionData)
    {
    }

    public override ISerializable CreateData()
    {
        return base.CreateData();
    }

    public override void ApplyData(ISerializable actionData)
    {
        character.GetIndicator().Show(true, remainingHits / 2, 0f);
    }

    protected override bool OnTick()
    {
        if (remainingHits <= 0)
            return true;

        character.GetIndicator().Show(true, remainingHits / 2, 0f);
        return false;
    }

    protected override void OnDetach()
    {
        character.GetIndicator().Show(false, 0, 0f);
    }

    public override void OnEvent(SyncedEntity entity)
    {
        if (entity.GetSlotIndex() == 17)
        {
            --remainingHits;
        }
    }
}

/// <summary>
/// Stays active until a number of chain hits were counted
/// </summary>
[Action(HitType.QKYZ)]
public class ChainHitAction : ActionBase4
{
    /// <summary>
    /// Starting hit count, reset on every attach. The indicator shows half of the count, so 6
    /// displays as 3.
    /// </summary>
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
        return new ChainData { remaining = remainingHits };
    }

    public override void ApplyData(ISerializable actionData)
    {
        remainingHits = ((ChainData)actionData).remaining;
        // Restores the synced count and refreshes the indicator at once instead of waiting for the
        // next tick; integer division makes 5 show as 2, the same as 4.
        character.GetIndicator().Show(true, remainingHits / 2, 0f);
    }

    protected override bool OnTick()
    {
        // Ends once six TongQian events have arrived, though the base Step can end the action
        // earlier when the tick budget runs out.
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
        // Only TongQian launches count, the type RotatingBlastAction fires; all other launches are
        // ignored.
        if (entity.GetLaunchType() == (int)LaunchType.TongQian)
        {
            --remainingHits;
        }
    }

    public struct ChainData : ISerializable
    {
        public int remaining;

        public void Read(StateStream stream)
        {
            remaining = ValueCodec.ReadInt(stream);
        }

        public void Write(StateStream stream)
        {
            ValueCodec.WriteInt(stream, remaining);
        }

        public int GetSize()
        {
            return SizeTable.IntSize();
        }
    }
}

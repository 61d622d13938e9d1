using UnityEngine;

/// <summary>
/// Hurts the owner every tick
/// </summary>
[Action(HitType.Damage)]
public class ContinuousHurtAction : ActionBase4
{
    private HurtData hurtData;

    protected override void OnAttached()
    {
    }

    protected override void OnDataChanged(ISerializable actionData)
    {
        hurtData = (HurtData)actionData;
    }

    protected override bool OnTick()
    {
        if (hurtData.SeedSource > 0)
        {
            owner.ApplyHurt(HurtType.ContinuousHurt, hurtData.SeedSource, owner.GetPosition(), Vector2.up);
        }

        return false;
    }

    protected override void OnDetach()
    {
    }

    public struct HurtData : ISerializable
    {
        public int SeedSource;

        public void Read(StateStream stream)
        {
            SeedSource = ValueCodec.ReadInt(stream);
        }

        public void Write(StateStream stream)
        {
            ValueCodec.WriteInt(stream, SeedSource);
        }

        public int GetSize()
        {
            return SizeTable.IntSize();
        }
    }
}

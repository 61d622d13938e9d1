/*
 * Damages its own owner on every tick with the amount delivered through Begin. It never ends
 * itself, so the tick budget from SetTicks or a Stop call limits how long it hurts.
 */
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
        // Zero or negative amounts skip the hit, and so does the default when Begin was never
        // called; each hit points upward from the owner's position.
        if (hurtData.HurtAmount > 0)
        {
            owner.ApplyHit(HurtType.ContinuousHurt, hurtData.HurtAmount, owner.GetPosition(), Vector2.up);
        }

        return false;
    }

    protected override void OnDetach()
    {
    }

    public struct HurtData : ISerializable
    {
        public int HurtAmount;

        public void Read(StateStream stream)
        {
            HurtAmount = ValueCodec.ReadInt(stream);
        }

        public void Write(StateStream stream)
        {
            ValueCodec.WriteInt(stream, HurtAmount);
        }

        public int GetSize()
        {
            return SizeTable.IntSize();
        }
    }
}

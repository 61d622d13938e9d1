/*
 * Sets the owner's velocity once from the Begin data when attached; ticks do nothing, and the
 * action lasts until its tick budget ends.
 */
using UnityEngine;

/// <summary>
/// Pushes the owner once when attached
/// </summary>
[Action(HitType.Hitback)]
public class VelocityPushAction : ActionBase4
{
    private KnockbackInfo knockback;

    protected override void OnAttached()
    {
        // Needs Begin before Attach; otherwise the default zero velocity stops the owner instead
        // of pushing it.
        owner.Body().velocity = knockback.velocity;
    }

    protected override void OnDataChanged(ISerializable actionData)
    {
        knockback = (KnockbackInfo)actionData;
    }

    protected override bool OnTick()
    {
        return false;
    }

    protected override void OnDetach()
    {
    }

    public struct KnockbackInfo : ISerializable
    {
        public Vector2 velocity;

        public void Read(StateStream stream)
        {
            velocity = ValueCodec.ReadVector2(stream);
        }

        public void Write(StateStream stream)
        {
            ValueCodec.WriteVector2(stream, velocity);
        }

        public int GetSize()
        {
            return SizeTable.Vector2Size();
        }
    }
}

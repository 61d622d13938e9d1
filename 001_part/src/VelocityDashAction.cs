/*
 * Holds the owner at a fixed velocity taken from the Begin data and cancels the secondary body's
 * spin on every tick, until the tick budget runs out or Stop is called.
 */
using UnityEngine;

/// <summary>
/// Keeps the owner moving with a fixed velocity
/// </summary>
[Action(HitType.VelocityDash)]
public class VelocityDashAction : ActionBase4
{
    private ImpulseData impulse;

    protected override void OnAttached()
    {
        // Applies the velocity on attach instead of waiting a tick, so Begin must run before
        // Attach or the applied velocity is zero.
        OnTick();
    }

    protected override void OnDataChanged(ISerializable actionData)
    {
        impulse = (ImpulseData)actionData;
    }

    protected override bool OnTick()
    {
        owner.Body().velocity = impulse.velocity;
        owner.SecondaryBody().angularVelocity = 0f;
        return false;
    }

    protected override void OnDetach()
    {
    }

    public struct ImpulseData : ISerializable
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

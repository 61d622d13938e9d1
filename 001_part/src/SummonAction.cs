/*
 * Spawns a pooled effect at the owner's position, parented to the owner's attached transform, and
 * releases it on stop. It never ends itself, so its lifetime is the tick budget, and it is the
 * status that the Burning hits of the damage actions apply.
 */
using UnityEngine;

/// <summary>
/// Shows an effect on the owner while active
/// </summary>
[Action(HitType.Burning)]
public class SummonAction : ActionBase4
{
    private HitEffect effect;

    protected override void OnAttached()
    {
        effect = EffectPool.SpawnAttached(StringDecoder.DecodeSummonEffect("fHVybmluZw=="), (Vector3)owner.GetPosition(), Quaternion.identity, owner.AttachedTransform());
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
        effect.Release(0f);
    }
}

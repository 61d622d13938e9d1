/*
 * Burns others touching the weapon's start collider on every tick while the action lasts.
 * Attaching puts the weapon's ParticleFadeController into its end state, and stopping takes it out
 * again. Each tick queries the start collider on layer 8 and applies Damage with 10 and Burning to
 * every mover but the owner. It also shows the remaining ticks on the indicator, and those ticks
 * are the synced state.
 */
using UnityEngine;

/// <summary>
/// Burns everyone touching the weapon's start collider
/// </summary>
[Action(HitType.GuanDaoAdvance)]
public class SweepDamageAction : ActionBase4
{
    private const float DamageScale = 1f;
    private const int HurtAmount = 10;

    private ParticleFadeController fade;
    private Character character;
    /// <summary>
    /// Holds at most 5 overlaps per query, so any further colliders touching in the same tick are
    /// not hit.
    /// </summary>
    private readonly Collider2D[] overlaps = new Collider2D[5];

    protected override void OnAttached()
    {
        character = (Character)owner;
        fade = character.Weapon.GetComponentInChildren<ParticleFadeController>();
        fade.SetEndState(true, false);
    }

    protected override void OnDataChanged(ISerializable actionData)
    {
    }

    public override ISerializable CreateData()
    {
        return new SweepData { ticks = RemainingTicks };
    }

    public override void ApplyData(ISerializable actionData)
    {
        SweepData sweepData = (SweepData)actionData;
        ShowRemaining(sweepData.ticks);
    }

    protected override bool OnTick()
    {
        ContactFilter2D filter = default(ContactFilter2D);
        // Unlike SpinningDamageAction, this runs on every tick with no counter.
        filter.SetLayerMask(256);

        for (int count = fade.startCollider.OverlapCollider(filter, overlaps), i = 0; i < count; i++)
        {
            Collider2D collider = overlaps[i];
            HitCollider(collider);
        }

        ShowRemaining(RemainingTicks);
        return false;
    }

    /// <summary>
    /// Uses the same block display as PoisonCloudAction: 250 ticks show 3 blocks and a fraction of
    /// 10/120.
    /// </summary>
    private void ShowRemaining(int ticks)
    {
        int count = ticks / 120 + 1;
        float fraction = 1f * ticks % 120f / 120f;
        character.GetIndicator().Show(true, count, fraction);
    }

    private void HitCollider(Collider2D collider)
    {
        IMover target = collider.attachedRigidbody.GetComponent<IMover>();
        if (target != owner)
        {
            ContinuousHurtAction.HurtData hurt = new ContinuousHurtAction.HurtData { HurtAmount = HurtAmount };
            target.ApplyStatus(HitType.Damage, 1f, hurt);
            target.ApplyStatus(HitType.Burning, 1f, null);
        }
    }

    protected override void OnDetach()
    {
        fade.SetEndState(false, false);
        character.GetIndicator().Show(false, 0, 0f);
    }

    /// <summary>
    /// Ticks are written in the range 0 to 1800.
    /// </summary>
    public struct SweepData : ISerializable
    {
        private const int MaxTicks = 1800;

        public int ticks;

        public void Read(StateStream stream)
        {
            ticks = StreamCodec.ReadInt(stream, 0, MaxTicks);
        }

        public void Write(StateStream stream)
        {
            StreamCodec.WriteInt(stream, ticks, 0, MaxTicks);
        }

        public int GetSize()
        {
            return BitCounter.IntBits(0, MaxTicks);
        }
    }
}

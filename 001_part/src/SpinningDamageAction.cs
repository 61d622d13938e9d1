/*
 * Turns the weapon's spin into a burning hazard. Attaching highlights the indicator, plays the
 * spin sound and puts the weapon's ParticleFadeController into its start state. Each tick maps the
 * weapon's absolute angular speed to a progress between 0 and 1; that progress drives the fade and
 * is the synced state. Every second tick it hits movers found by the root scanner and, without the
 * GuanDaoAdvance effect, movers on layer 8 touching the end collider. Stopping clears the
 * highlight, zeroes the fade and leaves the start state.
 */
using UnityEngine;

/// <summary>
/// Burns everyone touched by the spinning weapon
/// </summary>
[Action(HitType.SpinningDamage)]
public class SpinningDamageAction : ActionBase4
{
    private const int EnergyCost = 33;
    private const float DamageScale = 1f;
    private const int HurtAmount = 10;

    private BaseComponentJn spinSound;
    private Character character;
    private int tickCounter;
    private ParticleFadeController fade;
    private float spinAmount;
    /// <summary>
    /// A reusable result buffer, so each end-collider query returns at most 5 hits.
    /// </summary>
    private readonly Collider2D[] overlaps = new Collider2D[5];

    protected override void OnAttached()
    {
        character = (Character)owner;
        character.GetIndicator().highlighted = true;

        spinSound = AudioController.Play(StringDecoder.DecodeSpin(""));
        if (spinSound)
        {
            spinSound.gameObject.AddComponent<StopSoundOnParentDisable>();
        }

        fade = character.Weapon.GetComponent<ParticleFadeController>();
        fade.SetStartState(true, false);
    }

    protected override void OnDataChanged(ISerializable actionData)
    {
    }

    public override ISerializable CreateData()
    {
        return new SpinData { spin = spinAmount };
    }

    public override void ApplyData(ISerializable actionData)
    {
        SpinData spinData = (SpinData)actionData;
        fade.SetProgress(spinData.spin);
    }

    protected override bool OnTick()
    {
        float angularSpeed = Mathf.Abs(character.Weapon.Body().angularVelocity);
        // Angular speeds from 0 to 720 are mapped into the progress, and the clamp holds faster
        // spins at 1.
        spinAmount = MathUtil.Remap(angularSpeed, 0f, 720f, 0f, 1f);
        spinAmount = Mathf.Clamp01(spinAmount);
        fade.SetProgress(spinAmount);

        tickCounter++;
        // Hits run only on every second tick after attach.
        if (tickCounter == 2)
        {
            tickCounter = 0;

            foreach (Collider2D collider in fade.GetRootScanner().CollectOverlaps())
            {
                HitCollider(collider);
            }

            // With GuanDaoAdvance the end collider is skipped here; SweepDamageAction, which is
            // the action for that effect, queries the start collider instead.
            if (!character.HasEffect(HitType.GuanDaoAdvance))
            {
                ContactFilter2D filter = default(ContactFilter2D);
                // 256 is bit 8, so only colliders on layer 8 are returned.
                filter.SetLayerMask(256);

                // A target touching both the root scanner area and the end collider is hit twice
                // in the same pass.
                for (int count = fade.endCollider.OverlapCollider(filter, overlaps), i = 0; i < count; i++)
                {
                    Collider2D collider = overlaps[i];
                    HitCollider(collider);
                }
            }
        }

        return false;
    }

    /// <summary>
    /// Each hit carries Damage with 10 and a Burning status, the status SummonAction shows as an
    /// effect; the owner is skipped.
    /// </summary>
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
        character.GetIndicator().highlighted = false;
        fade.SetProgress(0f);

        if (spinSound)
        {
            spinSound.Stop();
        }

        fade.SetStartState(false, false);
    }

    /// <summary>
    /// Spin is written in the range 0 to 1 with a step of 0.1, and Read, Write and GetSize share
    /// those values.
    /// </summary>
    public struct SpinData : ISerializable
    {
        public float spin;

        public void Read(StateStream stream)
        {
            spin = StreamCodec.ReadFloat(stream, 0f, 1f, 0.1f);
        }

        public void Write(StateStream stream)
        {
            StreamCodec.WriteFloat(stream, spin, 0f, 1f, 0.1f);
        }

        public int GetSize()
        {
            return BitCounter.FloatBits(0f, 1f, 0.1f);
        }
    }
}

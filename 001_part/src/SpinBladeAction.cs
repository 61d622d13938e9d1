/*
 * Drives the weapon along its negative right axis as a spinning blade that hurts others. Attaching
 * seeds the speed from how well the input lines up with that axis, spawns the blade effect on the
 * weapon, highlights the indicator, plays the sound and tints the weapon. Each tick adjusts and
 * clamps the speed, sets the weapon velocity and drains energy. The action ends when energy runs
 * out, the action input is released or the move direction is Down. Stopping halves both velocities
 * and undoes the visual changes.
 */
using UnityEngine;

/// <summary>
/// Drives the weapon forward as a poisoned spinning blade while energy lasts
/// </summary>
[Action(HitType.SpinBlade)]
public class SpinBladeAction : ActionBase4
{
    private const int EnergyCost = 33;
    private const float DamageScale = 2f;
    private const int HurtAmount = 5;

    private static readonly Vector4 GlowTint = new Vector4(1.7f, 1.7f, 1.7f, 1f);

    private float speed;
    private HitEffect blade;
    private ParticleOverlapScanner scanner;
    private BaseComponentJn bladeSound;
    private Character character;
    private int tickCounter;
    private float maxSpeed = 6f;
    private float acceleration = 0.1f;

    protected override void OnAttached()
    {
        character = (Character)owner;

        // This is the dot product of the input direction and the blade's heading: a unit input
        // along the heading starts the speed at 1, and the opposite input starts it at -1.
        float alignment = Vector2.Dot(character.GetInput().GetDirection(), (Vector2)(-character.Weapon.transform.right));
        speed = alignment;

        blade = EffectPool.SpawnAttached(StringDecoder.DecodeSpinBlade(""), character.Weapon.WeaponCollider.bounds.center, Quaternion.LookRotation(character.Weapon.transform.right), character.Weapon.transform);
        scanner = blade.GetComponentInChildren<ParticleOverlapScanner>();

        character.GetIndicator().highlighted = true;

        bladeSound = AudioController.Play(StringDecoder.DecodeSpinBlade(""));
        if (bladeSound)
        {
            bladeSound.gameObject.AddComponent<StopSoundOnParentDisable>();
        }

        character.Weapon.ColorTint().SetTint(GlowTint);
    }

    protected override void OnDataChanged(ISerializable actionData)
    {
    }

    protected override bool OnTick()
    {
        // Input more than 90 degrees off the heading, or below full magnitude, adds 0.2 per tick;
        // otherwise 0.1 is added. Starting at 1 with aligned full input, the speed reaches the cap
        // of 6 after 50 ticks.
        if (Vector2.Angle(character.GetInput().GetDirection(), -(Vector2)character.Weapon.transform.right) > 90f || character.GetInput().GetMagnitude() < 1f)
        {
            speed += 2f * acceleration;
        }
        else
        {
            speed += acceleration;
        }

        // The speed is clamped to between -6 and 6 before it directly sets the weapon's velocity.
        speed = Mathf.Clamp(speed, -maxSpeed, maxSpeed);
        character.Weapon.Body().velocity = -(Vector2)character.Weapon.transform.right * speed;

        // 33 energy is spent on every tick. The energy and input checks run before the damage
        // pass, so the tick that ends the action deals no damage.
        character.AddEnergy(-EnergyCost);
        if (character.GetEnergy() <= 0)
            return true;

        if (!character.IsActionHeld() || character.GetMoveDirection() == Character.MoveDirection.Down)
            return true;

        // Every third tick, each overlapping mover other than the owner gets Damage with 5 and
        // PoisonGreen, both with a second argument of 2.
        tickCounter++;
        if (tickCounter == 3)
        {
            tickCounter = 0;

            foreach (Collider2D collider in scanner.CollectOverlaps())
            {
                IMover target = collider.attachedRigidbody.GetComponent<IMover>();
                if (target != owner)
                {
                    ContinuousHurtAction.HurtData hurt = new ContinuousHurtAction.HurtData { HurtAmount = HurtAmount };
                    target.ApplyStatus(HitType.Damage, DamageScale, hurt);
                    target.ApplyStatus(HitType.PoisonGreen, DamageScale, null);
                }
            }
        }

        return false;
    }

    protected override void OnDetach()
    {
        // Halving both velocities lets the weapon and the character keep part of their motion
        // after the blade stops.
        character.Weapon.Body().velocity *= 0.5f;
        character.Body().velocity *= 0.5f;
        character.GetIndicator().highlighted = false;
        blade.Release(0f);

        if (bladeSound)
        {
            bladeSound.Stop();
        }

        character.Weapon.ColorTint().SetTint(Vector4.one);
    }
}

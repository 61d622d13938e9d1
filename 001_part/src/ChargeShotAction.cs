/*
 * Charges a bow while the action input is held and fires when stopped. Attaching finds the
 * BowAnimator on the weapon, resets its draw progress and starts the draw sound. Each tick raises
 * the progress until the input is released or the move direction is Down, which ends the action.
 * Stopping turns the progress into launch momentum, plays the release sound and launches one
 * arrow, or a fan of five when the owner has the BowAdvance effect, then resets the progress to
 * zero.
 */
using UnityEngine;

/// <summary>
/// Charges the bow and shoots on release
/// </summary>
[Action(HitType.ChargeShot)]
public class ChargeShotAction : ActionBase4
{
    private const float MaxMomentum = 30f;
    private const float MinMomentum = 10f;
    /// <summary>
    /// Adds 1/60 per tick, so a draw from zero reaches full charge after 60 ticks; the clamp in
    /// OnTick keeps it at 1 after that.
    /// </summary>
    private const float ChargePerTick = 1.0f / 60.0f;

    private BowAnimator bowAnimator;
    private BaseComponentJn drawSound;
    private Character character;

    protected override void OnAttached()
    {
        character = (Character)owner;
        bowAnimator = character.Weapon.GetComponentInChildren<BowAnimator>();
        bowAnimator.drawProgress = 0f;
        drawSound = AudioController.Play(StringDecoder.DecodeChargeStart("UG93"));
    }

    protected override void OnDataChanged(ISerializable actionData)
    {
    }

    protected override bool OnTick()
    {
        bowAnimator.drawProgress += ChargePerTick;
        bowAnimator.drawProgress = Mathf.Clamp01(bowAnimator.drawProgress);

        // Releasing the action input or pressing Down ends the charge, and the arrows then fly
        // from OnDetach when the action is stopped.
        if (!character.IsActionHeld() || character.GetMoveDirection() == Character.MoveDirection.Down)
        {
            return true;
        }

        return false;
    }

    public override ISerializable CreateData()
    {
        return new ChargeData { charge = bowAnimator.drawProgress };
    }

    public override void ApplyData(ISerializable actionData)
    {
        ChargeData chargeData = (ChargeData)actionData;
        bowAnimator.drawProgress = chargeData.charge;
    }

    /// <summary>
    /// Momentum is read from the draw progress before the reset at the end; a progress of 0.5 gives
    /// Lerp(10, 30, 0.5) = 20.
    /// </summary>
    protected override void OnDetach()
    {
        // Set impulse for launch momentum
        float finalMomentum = Mathf.Lerp(MinMomentum, MaxMomentum, bowAnimator.drawProgress);

        if (drawSound)
        {
            drawSound.Stop();
        }

        AudioController.Play(StringDecoder.DecodeChargeRelease(""));

        // With BowAdvance five arrows leave at different angles. Only the centre one is a plain
        // Arrow, the type CountdownHitAction counts; the others launch as ArmorArrow.
        if (character.HasEffect(HitType.BowAdvance))
        {
            LaunchArrow(-20f, finalMomentum, true, bowAnimator.drawProgress);
            LaunchArrow(-10f, finalMomentum, true, bowAnimator.drawProgress);
            LaunchArrow(0f, finalMomentum, false, bowAnimator.drawProgress);
            LaunchArrow(MinMomentum, finalMomentum, true, bowAnimator.drawProgress);
            LaunchArrow(20f, finalMomentum, true, bowAnimator.drawProgress);
        }
        else
        {
            LaunchArrow(0f, finalMomentum, false, bowAnimator.drawProgress);
        }

        // Reset
        bowAnimator.drawProgress = 0f;
    }

    /// <summary>
    /// Rotates both the weapon's right vector and its rotation by the angle in degrees around the
    /// weapon's forward axis, so each arrow in a fan starts at the same head socket with its own
    /// heading.
    /// </summary>
    private void LaunchArrow(float angle, float finalMomentum, bool becomeArmor, float chargeValue)
    {
        WeaponController weapon = character.Weapon;
        Vector3 axis = weapon.transform.forward;

        Vector3 direction =
            Quaternion.AngleAxis(angle, axis) * weapon.transform.right;

        Quaternion rotation =
            Quaternion.AngleAxis(angle, axis) * weapon.transform.rotation;

        // The cast to Vector2 drops the z part, and the raw charge also travels with the arrow as
        // its power level.
        Vector2 launchVelocity = (Vector2)direction * finalMomentum;

        ActorState.ProjectileInitState initState = default(ActorState.ProjectileInitState);
        initState.PowerLevel = chargeValue;
        initState.Velocity = launchVelocity;

        LaunchType launchType = becomeArmor ? LaunchType.ArmorArrow : LaunchType.Arrow;

        // Launch the ammo
        character.Launch(launchType, (Vector2)weapon.HeadSocket.position, rotation.eulerAngles.z, initState);
    }

    /// <summary>
    /// Read, Write and GetSize all pass the range 0 to 1 and the step 0.05, so they have to be
    /// changed together.
    /// </summary>
    public struct ChargeData : ISerializable
    {
        public float charge;

        public void Read(StateStream stream)
        {
            charge = StreamCodec.ReadFloat(stream, 0f, 1f, 0.05f);
        }

        public void Write(StateStream stream)
        {
            StreamCodec.WriteFloat(stream, charge, 0f, 1f, 0.05f);
        }

        public int GetSize()
        {
            return BitCounter.FloatBits(0f, 1f, 0.05f);
        }
    }
}

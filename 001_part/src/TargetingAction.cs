/*
 * Launches an ArrowLightning at the opponent at a fixed interval while active.
 */
using UnityEngine;

/// <summary>
/// Periodically shoots an arrow at the opponent
/// </summary>
[Action(HitType.Targeting)]
public class TargetingAction : ActionBase4
{
    private const float ArrowSpeed = 21f;
    private const int IntervalTicks = 45;

    private int counter;
    private Character character;

    protected override void OnAttached()
    {
        character = (Character)owner;
        // With the counter at zero, the first tick drops it to -1 and shoots at once; later shots
        // come every 45 ticks.
        counter = 0;
    }

    protected override void OnDataChanged(ISerializable actionData)
    {
    }

    protected override bool OnTick()
    {
        --counter;
        if (counter <= 0)
        {
            counter = IntervalTicks;
            Shoot();
        }

        return false;
    }

    protected override void OnDetach()
    {
    }

    private void Shoot()
    {
        Character target = character.Opponent;
        // The shot starts at the assist socket of the owner's player view and aims at the centre
        // of the opponent's body renderer, moving at speed 21. A zero-length offset normalizes to
        // zero, and the arrow then gets no velocity.
        Vector2 position = (Vector2)GameSession.Instance().GetViews().GetView(owner.GetPlayerId()).AssistSocket.position;
        Vector2 toTarget = (Vector2)target.GetVisuals().bodyRenderer.bounds.center - position;
        Vector3 direction = toTarget.normalized;
        Quaternion rotation = MathUtil.RotationFromDirection(direction);

        Vector2 launchVelocity = (Vector2)direction * ArrowSpeed;

        ActorState.ProjectileInitState initState = default(ActorState.ProjectileInitState);
        initState.PowerLevel = 0f;
        initState.Velocity = launchVelocity;

        // Launch the ammo
        character.Launch(LaunchType.ArrowLightning, position, rotation.eulerAngles.z, initState);
    }
}

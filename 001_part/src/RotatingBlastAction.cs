/*
 * Spins the weapon and fires a series of upward TongQian launches from random columns. Begin must
 * run before Attach, because attaching starts a coroutine that reads the burst count at once. The
 * coroutine only raises a pending flag every 0.3 seconds; the logic tick consumes that flag and
 * fires the burst, then ends the action once the coroutine marks it finished. Stopping sets the
 * spinner to Crazy for a local player with the QKYZ effect and to Rotating otherwise.
 */
using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// Spins the weapon and fires a number of bursts from random columns
/// </summary>
[Action(HitType.RotatingBlast)]
public class RotatingBlastAction : ActionBase4
{
    private BlastData blastData;

    [NonSerialized]
    public float launchSpeed;

    [NonSerialized]
    public Vector2 burstScale = new Vector2(0.9f, 1.2f);

    private bool finished;
    private Spinner spinner;
    private Character character;
    private bool burstPending;
    /// <summary>
    /// Starts outside the range of columns that can be drawn, so the first random column is never
    /// rejected.
    /// </summary>
    private int lastColumn = -11;

    protected override void OnAttached()
    {
        character = (Character)owner;
        spinner = character.Weapon.GetComponentInChildren<Spinner>();
        finished = false;
        // The coroutine runs on the character rather than on this object and is timed by
        // EffectCategory.Wait, not by logic ticks.
        character.StartCoroutine(RunBlasts());
    }

    protected override void OnDataChanged(ISerializable actionData)
    {
        blastData = (BlastData)actionData;
    }

    public override ISerializable CreateData()
    {
        return blastData;
    }

    protected override bool OnTick()
    {
        if (finished)
            return true;

        // The flag is a bool, so if the coroutine raises it twice between two ticks, only one
        // burst fires.
        if (burstPending)
        {
            FireBurst();
            burstPending = false;
        }

        return false;
    }

    protected override void OnDetach()
    {
        if (character.IsLocalPlayer() && character.HasEffect(HitType.QKYZ))
        {
            spinner.mode = Spinner.SpinMode.Crazy;
            return;
        }

        spinner.mode = Spinner.SpinMode.Rotating;
    }

    private IEnumerator RunBlasts()
    {
        EffectPool.Spawn(StringDecoder.DecodeBlastIntro(""), character.Weapon.BodySprite().bounds.center, Quaternion.identity);
        // The spinner mode is chosen by casting burstCount minus one to SpinMode.
        spinner.mode = (Spinner.SpinMode)(blastData.burstCount - 1);
        spinner.Restart();
        yield return EffectCategory.Wait(0.3f, EffectCategory.ChannelKind.General);

        // With zero bursts the loop is skipped, and the action still finishes after 0.3 plus 0.05
        // seconds.
        for (int i = 0; i < blastData.burstCount; i++)
        {
            burstPending = true;
            yield return EffectCategory.Wait(0.3f, EffectCategory.ChannelKind.General);
        }

        // OnTick checks finished before the pending flag, so a burst still pending when finished
        // is set would be dropped; this pause leaves time for a tick to fire the last one.
        yield return EffectCategory.Wait(0.05f, EffectCategory.ChannelKind.General);
        finished = true;
    }

    private void FireBurst()
    {
        AudioController.Play(StringDecoder.DecodeBlast(""));
        float height = GameSession.Instance().GetViews().GetView(character.GetPlayerId()).AssistSocket.position.y;

        int column = character.GetRandom().Range(-10, 10);
        // Draws again until the column differs from the previous burst's, so two bursts in a row
        // never share a column.
        while (lastColumn == column)
        {
            column = character.GetRandom().Range(-10, 10);
        }

        lastColumn = column;

        Vector2 position = new Vector2(column, height);
        Vector3 velocity = Vector2.up * launchSpeed;

        EffectPool.Spawn(StringDecoder.DecodeBlast(""), position, Quaternion.identity);
        EffectPool.SpawnAttached(StringDecoder.DecodeBlast(""), character.Weapon.BodySprite().bounds.center, Quaternion.identity, character.Weapon.BodySprite().transform);

        BouncingProjectile.VelocityState initState = default(BouncingProjectile.VelocityState);
        initState.Velocity = velocity;

        // Launches at the chosen column at the height of the assist socket, moving straight up at
        // launchSpeed, which stays zero unless assigned from outside.
        character.Launch(LaunchType.TongQian, position, 0f, initState);
    }

    /// <summary>
    /// burstCount is written in the range 0 to 6.
    /// </summary>
    public struct BlastData : ISerializable
    {
        public int burstCount;

        public void Read(StateStream stream)
        {
            burstCount = StreamCodec.ReadInt(stream, 0, 6);
        }

        public void Write(StateStream stream)
        {
            StreamCodec.WriteInt(stream, burstCount, 0, 6);
        }

        public int GetSize()
        {
            return BitCounter.IntBits(0, 6);
        }
    }
}

/*
 * Surrounds the owning character with a poison cloud that damages others. Attaching spawns the
 * cloud as a child of the character and plays its sound. Every third tick the cloud's particle
 * scanner is queried, and each overlapping mover other than the owner receives a Damage status
 * carrying 10 and a PoisonGreen status. The indicator shows the remaining ticks in 120-tick
 * blocks, and the remaining tick count is the synced state. Stopping releases the cloud, stops the
 * sound and hides the indicator.
 */
using UnityEngine;

/// <summary>
/// Poison cloud around the character damaging everyone inside
/// </summary>
[Action(HitType.PoisonRed)]
public class PoisonCloudAction : ActionBase4
{
    public const float tickSeconds = 1f;
    private const int HurtAmount = 10;

    private HitEffect cloud;
    private ParticleOverlapScanner scanner;
    private BaseComponentJn cloudSound;
    private Character character;
    private int tickCounter;

    protected override void OnAttached()
    {
        character = (Character)owner;
        // The cloud is parented to the character's transform half a unit above it, so it moves
        // with the character.
        cloud = EffectPool.SpawnAttached(StringDecoder.DecodePoisonCloud(""), character.transform.position + Vector3.up * 0.5f, Quaternion.identity, character.transform);
        scanner = cloud.GetComponentInChildren<ParticleOverlapScanner>();

        cloudSound = AudioController.Play(StringDecoder.DecodePoisonCloud(""));
        if (cloudSound)
        {
            cloudSound.gameObject.AddComponent<StopSoundOnParentDisable>();
        }
    }

    protected override void OnDataChanged(ISerializable actionData)
    {
    }

    public override ISerializable CreateData()
    {
        return new CloudData { ticks = RemainingTicks };
    }

    public override void ApplyData(ISerializable actionData)
    {
        CloudData cloudData = (CloudData)actionData;
        ShowRemaining(cloudData.ticks);
    }

    protected override bool OnTick()
    {
        tickCounter++;

        // Damage runs only on every third tick after attach, that is ticks 3, 6, 9 and so on.
        if (tickCounter == 3)
        {
            tickCounter = 0;

            foreach (Collider2D collider in scanner.CollectOverlaps())
            {
                IMover target = collider.attachedRigidbody.GetComponent<IMover>();
                // Skipping the owner keeps the cloud from hurting the character it surrounds.
                if (target != owner)
                {
                    ContinuousHurtAction.HurtData hurt = default(ContinuousHurtAction.HurtData);
                    hurt.HurtAmount = HurtAmount;
                    // Both statuses use a second argument of 1; PoisonGreen carries no data and is
                    // the status handled by NoOpAction.
                    target.ApplyStatus(HitType.Damage, 1f, hurt);
                    target.ApplyStatus(HitType.PoisonGreen, 1f, null);
                }
            }
        }

        ShowRemaining(RemainingTicks);
        return false;
    }

    private void ShowRemaining(int ticks)
    {
        // Counts 120-tick blocks plus one and gives the progress inside the current block. For
        // example, 250 ticks show 3 blocks with a fraction of 10/120, and 120 ticks show 2 blocks
        // with a fraction of 0.
        int count = ticks / 120 + 1;
        float fraction = 1f * ticks % 120f / 120f;
        character.GetIndicator().Show(true, count, fraction);
    }

    protected override void OnDetach()
    {
        cloud.Release(0f);

        if (cloudSound)
        {
            cloudSound.Stop();
        }

        character.GetIndicator().Show(false, 0, 0f);
    }

    /// <summary>
    /// Ticks are written in the range 0 to 1800, and Read, Write and GetSize share that bound.
    /// </summary>
    public struct CloudData : ISerializable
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

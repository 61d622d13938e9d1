/*
 * A thrown mine that damages a character it touches, or detonates after travelling 5 units from
 * its start and hits characters within a radius of 1. OnInitialize sets the velocity and takes
 * Multiplier from MineImpact. Trigger contacts and the distance check in IsFinished both go
 * through Hit, which sets detonated. IsFinished reports that flag, and OnRelease then plays the
 * explosion and detaches the smoke.
 */
using System;
using UnityEngine;

public class Mine : SyncedEntity
{
    public ParticleSystem Smoke;
    private Rigidbody2D body;
    private Collider2D hurtCollider;
    private Vector2 startPosition;
    private const float TriggerDistance = 5;
    /// <summary>
    /// Set by the distance check or by a character hit; once it is true, the distance check never
    /// runs again.
    /// </summary>
    private bool detonated;

    private void Awake()
    {
        body = GetComponent<Rigidbody2D>();
        hurtCollider = GetComponentInChildren<Collider2D>();
    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        Collider2D collider = other;
        // Other triggers are ignored. Solid colliders on non-character layers reach Hit but do
        // nothing there.
        if (collider.isTrigger)
            return;
        int layer = collider.gameObject.layer;
        Hit(layer, collider);
    }

    protected override void OnInitialize()
    {
        MineImpact data = (MineImpact) GetInitState();
        body.velocity = data.Velocity;
        Multiplier = data.Scale;
        startPosition = transform.position;
        AudioController.Play("s_space_boxhit");
        EffectPool.Spawn("FX_BoxShootHit", startPosition, Quaternion.identity);
    }

    public override void OnActivate()
    {
    }

    public override void OnRelease()
    {
        if (Smoke)
        {
            // Unparented before the mine is destroyed, so the smoke stops emitting and lingers for
            // 0.5 seconds on its own.
            Smoke.transform.parent = null;
            Smoke.Stop(true);
            Destroy(Smoke.gameObject, 0.5f);
        }

        Destroy(gameObject);
        // Destroy is deferred to the end of the frame, so transform.position is still valid here.
        EffectPool.Spawn("FX_BoxBoom", transform.position, Quaternion.identity);
        AudioController.Play("s_space_boxExplode");
    }

    public override ISerializable CaptureState()
    {
        return new MineSnapshot
        {
            Position = transform.position,
            Rotation = transform.eulerAngles.z,
            Velocity = body.velocity
        };
    }

    public override void RestoreState(ISerializable information)
    {
        MineSnapshot data = (MineSnapshot) information;
        transform.position = data.Position;
        transform.eulerAngles = new Vector3(0, 0, data.Rotation);
        body.velocity = data.Velocity;
    }

    public override bool IsFinished()
    {
        if (!detonated && Vector2.Distance(startPosition, transform.position) >= TriggerDistance)
        {
            detonated = true;
            // Uses layer mask 256 and a radius of 1; each non-trigger collider found goes through
            // Hit.
            Collider2D[] cols = Physics2D.OverlapCircleAll(transform.position, 1f, 256);
            foreach (Collider2D col in cols)
            {
                if (!col.isTrigger)
                {
                    int layer = col.gameObject.layer;
                    Hit(layer, col);
                }
            }

            hurtCollider.enabled = false;
        }

        return detonated;
    }

    private void Hit(int layer, Collider2D col)
    {
        if (layer == (int) (PhysicsLayer.GetChangeAndBuff))
        {
            IMover fighter = col.attachedRigidbody.GetComponent<IMover>();
            // The owner is never hurt, and teammates take half damage.
            if ((fighter as Character) == owner)
            {
                return;
            }

            int damage = Damage;
            if (fighter.GetTeam() == owner.GetTeam())
            {
                damage /= 2;
            }

            // Multiplier from 0 to 1 maps to a factor from 0.5 to 1. With Damage 1000 and
            // Multiplier 0.5 the factor is 0.75, giving 750, or 375 for a teammate after halving.
            float damageScale = MathUtil.Remap(Multiplier, 0, 1, 0.5f, 1);
            damage = (int) (damage * damageScale);
            Vector2 position = fighter.GetPosition();
            Vector2 toMine = (Vector2) transform.position - position;
            EffectPool.Spawn("FX_BoxHit", position, Quaternion.identity);
            // The hit point sits a fifth of the way from the character toward the mine, and the
            // normal points at the mine.
            fighter.ApplyHit(HurtType.SmallHurt, damage, position + toMine * 0.2f, toMine);
            detonated = true;
            hurtCollider.enabled = false;
        }
    }

    [NonSerialized]
    public float Multiplier = 1;

    [NonSerialized]
    public int Damage = 1000;

    private readonly Collider2D[] overlapBuffer = new Collider2D[2];

    public struct MineImpact : ISerializable
    {
        public float Scale;
        public Vector2 Velocity;

        public void Read(StateStream buffer)
        {
            // Read, Write and the bit count in GetSize pass the same range and step for Scale, so
            // all three must change together.
            this.Scale = StreamCodec.ReadFloat(buffer, 0, 1, 0.1f);
            Velocity = ValueCodec.ReadVector2(buffer);
        }

        public void Write(StateStream buffer)
        {
            StreamCodec.WriteFloat(buffer, this.Scale, 0, 1, 0.1f);
            ValueCodec.WriteVector2(buffer, Velocity);
        }

        public int GetSize()
        {
            int size = BitCounter.FloatBits(0, 1, 0.1f) + SizeTable.Vector2Size();
            UnityEngine.Debug.Log(StringDecoder.gsv("/XJyb3cgZGF0YSA6IA==") + size);
            return BitCounter.FloatBits(0, 1, 0.1f) + SizeTable.Vector2Size();
        }
    }

    public struct MineSnapshot : ISerializable
    {
        public Vector2 Position;
        public float Rotation;
        public Vector2 Velocity;

        public void Read(StateStream buffer)
        {
            Position = ValueCodec.ReadPosition(buffer);
            Rotation = ValueCodec.ReadAngle(buffer);
            Velocity = ValueCodec.ReadVector2(buffer);
        }

        public void Write(StateStream buffer)
        {
            ValueCodec.WritePosition(buffer, Position);
            ValueCodec.WriteAngle(buffer, Rotation);
            ValueCodec.WriteVector2(buffer, Velocity);
        }

        public int GetSize()
        {
            return SizeTable.PositionSize() + SizeTable.AngleSize() + SizeTable.Vector2Size();
        }
    }
}

/*
 * Drives a thrown weapon piece through three stages held in flightStage. OnInitialize launches it
 * in Go with no gravity. EndFlight drops it into Idle under normal physics. Recall sends it back
 * in Return, moving kinematically toward the owner's weapon until IsFinished reports arrival.
 * Collision and trigger callbacks apply damage according to the stage and send CharacterEquipData
 * events, which ApplyResult turns into impact effects and sounds. MovementProperty is sampled each
 * tick to measure the speed used for idle impacts, and CaptureState and RestoreState carry
 * position, angle, velocity, measured velocity and stage.
 */
using System;
using UnityEngine;

public partial class CharacterStats : SyncedEntity
{
    private Rigidbody2D body;
    private MotionTrail motionTrail;
    private SpriteTrail.SpriteTrail spriteTrail;
    private SpriteRenderer spriteRenderer;
    private Collider2D hurtCollider;
    private MovementProperty movement;
    private FadeableEffect fader;
    private float travelSpeed;
    /// <summary>
    /// Invoked by OnRelease after Destroy has been scheduled; it may be null, meaning no listener.
    /// </summary>
    public Action Despawned;
    private bool reachedReturn;
    /// <summary>
    /// Seconds since the flight sound last played. OnInitialize and Recall set it to exactly
    /// SoundInterval, so the strict test passes as soon as one more frame of time has been added.
    /// </summary>
    private float soundTimer;

    private const float SoundInterval = 0.125f;

    [NonSerialized]
    public int ContactDamage = 2000;

    [NonSerialized]
    public int ReturnDamage = 1500;

    [NonSerialized]
    public string ImpactEffect = "";

    /// <summary>
    /// Reused contact buffer; only the first contact is read, and a count of zero ends the
    /// collision handling early.
    /// </summary>
    private readonly ContactPoint2D[] contactPoints = new ContactPoint2D[2];

    public StatKind State()
    {
        return flightStage;
    }

    private void Awake()
    {
        body = GetComponent<Rigidbody2D>();
        motionTrail = GetComponentInChildren<MotionTrail>();
        spriteTrail = GetComponentInChildren<SpriteTrail.SpriteTrail>();
        hurtCollider = GetComponentInChildren<Collider2D>();
        fader = GetComponentInChildren<FadeableEffect>();
        spriteRenderer = GetComponentInChildren<SpriteRenderer>();
        movement = new MovementProperty();
    }

    /// <summary>
    /// Handles visuals only. Trails run while the piece moves in Go or Return, and in Idle the
    /// trail stops and its rotation resets.
    /// </summary>
    private void Update()
    {
        if (flightStage == StatKind.Return || flightStage == StatKind.Go)

        {
            motionTrail.enabled = true;
            spriteTrail.StartEmit();
            if (soundTimer > SoundInterval)
            {
                soundTimer = 0;
                AudioController.Play("s_space_gunTail");
            }
            else
                soundTimer += EffectCategory.GetDeltaTime();
        }

        if (flightStage == StatKind.Idle)

        {
            motionTrail.enabled = false;
            spriteTrail.StopEmit();
            motionTrail.transform.localEulerAngles = Vector3.zero;
        }
    }


    /// <summary>
    /// Recall makes hurtCollider a trigger, so its contacts during Return arrive at
    /// OnTriggerEnter2D instead of here.
    /// </summary>
    private void OnCollisionEnter2D(Collision2D collision)
    {
        if (collision.GetContacts(contactPoints) == 0)
        {
            return;
        }

        Vector2 point = contactPoints[0].point;
        Vector2 normal = contactPoints[0].normal;

        int layer = collision.collider.gameObject.layer;

        if (flightStage == StatKind.Go)
        {
            // In Go, a character takes ContactDamage and the flight still ends below. Touching one
            // of the owner's own weapon colliders returns early, so that contact neither ends the
            // flight nor sends the hit event.
            if (layer == (int) (PhysicsLayer.GetChangeAndBuff))
            {
                collision.rigidbody.GetComponent<IMover>().ApplyHit(HurtType.SmallHurt, ContactDamage, point, normal);
            }
            else
            {
                var weaponColliders = owner.Weapon.Colliders();
                foreach (var weaponCollider in weaponColliders)
                {
                    if (weaponCollider == collision.collider)
                    {
                        return;
                    }
                }
            }

            // Any other contact in Go ends the flight. EndFlight's Explosion event is therefore
            // sent before the IdleStateHit event below.
            EndFlight();
        }
        else if (flightStage == StatKind.Idle)
        {
            if (layer == (int) (PhysicsLayer.GetChangeAndBuff))
            {
                var target = collision.rigidbody.GetComponent<IMover>();
                // In Idle the piece hurts only when the crossing speed with the target is above
                // 10; the damage is Character.GetHarm of that speed.
                float crossSpeed = Character.GetCrossingSpeed(movement.CurrVel,
                    target.Velocity());
                if (crossSpeed > 10f)
                {
                    int damage = Character.GetHarm(crossSpeed);
                    target.ApplyHit(HurtType.SmallHurt, damage, point, normal);
                }
            }
        }

        // Sent after every collision that gets past the early returns, whatever the stage.
        CharacterEquipData info = new CharacterEquipData
        {
            Kind = EquipSlot.IdleStateHit,
            HitLayer = collision.collider.gameObject.layer,
            HitPoint = point,
            HitNormal = normal
        };
        SendEvent(info);
        return;
    }

    private void OnCollisionStay2D(Collision2D collision2D)
    {
        if (collision2D.contacts.Length == 0)
        {
            return;
        }

        int layer = collision2D.collider.gameObject.layer;
        if (flightStage == StatKind.Idle)
        {
            if (layer == (int) (PhysicsLayer.GetChangeAndBuff))
            {
                collision2D.rigidbody.GetComponent<IMover>().ApplyHit(HurtType.ContinuousHurt, 10,
                    collision2D.contacts[0].point, collision2D.contacts[0].normal);
            }
        }
    }

    /// <summary>
    /// Shared by the Go collision and by Recall. It restores gravity, rotation and full opacity,
    /// turns collision with the owner's grip collider back on, and sends the Explosion event that
    /// ApplyResult turns into ImpactEffect.
    /// </summary>
    private void EndFlight()
    {
        flightStage = StatKind.Idle;
        body.velocity = Vector2.zero;
        motionTrail.enabled = false;
        motionTrail.transform.localRotation = Quaternion.identity;
        body.gravityScale = 1;
        body.freezeRotation = false;
        CharacterEquipData info = new CharacterEquipData
        {
            Kind = EquipSlot.Explosion
        };
        SendEvent(info);
        Physics2D.IgnoreCollision(hurtCollider, owner.Weapon.GripCollider, false);
        fader.SetTint(new Color(1, 1, 1, 1f));
    }


    /// <summary>
    /// Keeps the launch speed as travelSpeed for the later return. It ignores collisions with the
    /// owner's grip collider until EndFlight and starts the velocity sampler at the spawn point.
    /// </summary>
    protected override void OnInitialize()
    {
        ThrownVelocity initState = (ThrownVelocity) GetInitState();
        body.velocity = initState.Velocity;
        body.gravityScale = 0f;
        body.freezeRotation = true;
        flightStage = StatKind.Go;
        travelSpeed = initState.Velocity.magnitude;
        Physics2D.IgnoreCollision(hurtCollider, owner.Weapon.GripCollider, true);
        fader.SetTint(new Color(1, 1, 1, 0.75f));
        soundTimer = SoundInterval;
        movement.Reset((Vector2) transform.position);
    }

    public override void OnActivate()
    {
        MoveToWeapon();
    }

    public override void OnTick()
    {
        MoveToWeapon();
    }

    /// <summary>
    /// In Return each tick moves at most travelSpeed times the fixed delta, for example 20 × 0.02 =
    /// 0.4 units. The squared-distance test of 0.01 means arrival within 0.1 units. Sampling runs
    /// in every stage, so movement stays current.
    /// </summary>
    private void MoveToWeapon()
    {
        if (flightStage == StatKind.Return)
        {
            Vector3 pos = owner.Weapon.WeaponCollider.transform.position;
            transform.position = Vector3.MoveTowards(transform.position, pos,
                travelSpeed * EffectCategory.GetFixedDeltaTime());
            if ((pos - transform.position).sqrMagnitude < 0.01f)
            {
                reachedReturn = true;
            }
        }

        movement.Sample((Vector2) transform.position);
    }

    /// <summary>
    /// Unity defers Destroy to the end of the frame, so the Despawned callback still runs on a live
    /// object.
    /// </summary>
    public override void OnRelease()
    {
        spriteTrail.StopEmit();
        EffectPool.Spawn(ImpactEffect, hurtCollider.bounds.center, Quaternion.identity);
        hurtCollider.enabled = false;
        Destroy(gameObject);
        if (Despawned != null)
        {
            Despawned();
        }
    }

    public override ISerializable CaptureState()
    {
        return new CharacterStatsData
        {
            Position = transform.position,
            Angle = transform.eulerAngles.z,
            Velocity = body.velocity,
            MeasuredVelocity = movement.CurrVel,
            FlightStage = flightStage
        };
    }

    public override void RestoreState(ISerializable information)
    {
        CharacterStatsData data = (CharacterStatsData) information;
        transform.position = data.Position;
        transform.eulerAngles = new Vector3(0, 0, data.Angle);
        body.velocity = data.Velocity;
        // Passing the measured velocity lets speed-based impacts continue from the snapshot
        // instead of from a fresh sampler.
        movement.Restore(data.MeasuredVelocity, (Vector2) transform.position);
        flightStage = data.FlightStage;
    }

    public override void ApplyResult(ISerializable result)
    {
        // IdleStateHit passes the current sampled speed to the impact sound and effect. Any kind
        // other than the three listed throws.
        CharacterEquipData data = (CharacterEquipData) result;
        switch (data.Kind)
        {
            case EquipSlot.Explosion:
                EffectPool.Spawn(ImpactEffect, hurtCollider.bounds.center, Quaternion.identity);
                return;
            case EquipSlot.IdleStateHit:
                WeaponController.PlayImpactSound((Int32) PhysicsLayer.WeaponHeadCollider, data.HitLayer, movement.speed);
                WeaponController.PlayImpactEffect((Int32) PhysicsLayer.WeaponHeadCollider, data.HitLayer, movement.speed, data.HitPoint, data.HitNormal);
                return;
            default:
                throw new ArgumentOutOfRangeException();
            case EquipSlot._End:
                return;
        }
    }

    public override bool IsFinished()
    {
        return reachedReturn;
    }

    /// <summary>
    /// From Go, EndFlight runs first and sends its Explosion event, then its opaque tint is
    /// overwritten with 0.75 alpha. Kinematic mode and a trigger collider let MoveToWeapon pass
    /// through geometry while triggers still detect characters.
    /// </summary>
    public void Recall()
    {
        if (flightStage == StatKind.Go)
        {
            EndFlight();
        }

        fader.SetTint(new Color(1, 1, 1, 0.75f));
        flightStage = StatKind.Return;
        body.isKinematic = true;
        hurtCollider.isTrigger = true;
        body.velocity = Vector2.zero;
        body.angularVelocity = 0;
        motionTrail.enabled = true;
        soundTimer = SoundInterval;
    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        if (flightStage == StatKind.Return)
        {
            if (other.gameObject.layer == (int) (PhysicsLayer.GetChangeAndBuff))
            {
                IMover target = other.attachedRigidbody.GetComponent<IMover>();
                // A character on the owner's team takes half, 1500 × 0.5 = 750, and anyone else
                // takes the full ReturnDamage. The hit normal points from the target toward the
                // piece.
                float teamFactor = target.GetTeam() == owner.GetTeam() ? 0.5f : 1f;
                int finalValue = (int) (this.ReturnDamage * teamFactor);

                target.ApplyHit(HurtType.SmallHurt, finalValue, target.GetPosition(),
                    (Vector2) (transform.position - target.AttachedTransform().position));
                CharacterEquipData info = new CharacterEquipData
                {
                    Kind = EquipSlot.Explosion,
                };
                SendEvent(info);
            }
        }
    }

    /// <summary>
    /// Init state holding only the launch velocity; GetSize must match the single Vector2 that
    /// Write emits.
    /// </summary>
    public struct ThrownVelocity : ISerializable
    {
        public Vector2 Velocity;

        public void Read(StateStream buffer)
        {
            Velocity = ValueCodec.ReadVector2(buffer);
        }

        public void Write(StateStream buffer)
        {
            ValueCodec.WriteVector2(buffer, Velocity);
        }

        public int GetSize()
        {
            return SizeTable.Vector2Size();
        }
    }
}

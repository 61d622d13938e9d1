/*
 * An enemy body with 3000 health that bounces off floors and walls, spins its attached weapon
 * relative to the opponent, and finishes when its health reaches zero. OnActivate samples movement
 * and sets facing and weapon spin. The collision handler reflects the body using the sampled speed
 * and sends ground events, and ApplyHit lowers health and sends hurt events. ApplyResult turns a
 * HitEvent into animation, effects, sound or a short warning marker that Update hides again. On
 * release it spawns death effects, frees the marker and sets the weapon's IsBroken flag, which
 * finishes that weapon too.
 */
using UnityEngine;

public partial class GroundEnemy : SyncedEntity, IMover
{
    public Renderer BoundsRenderer;
    public Renderer TargetAnchor;
    
    public SwingWeapon Weapon;
    [System.NonSerialized]
    public float AngularSpeed = 630;
    
    public Transform Pivot;
    
    private CharacterAnimator characterAnimator;
    
    private MovementProperty movement;
    
    private Rigidbody2D body;
    
    private const int MaxHealth = 3000; 
    private int health;
    private bool isFacingLeft;
    
    private bool isDead;
    
    /// <summary>
    /// Warning marker created once in OnInitialize and reused; telegraphEndTime is the moment
    /// Update hides it.
    /// </summary>
    HitEffect telegraph;
    float telegraphEndTime;

    #region 유니티 이벤트

    private void Awake()
    {
        body = GetComponent<Rigidbody2D>();

        characterAnimator = GetComponentInChildren<CharacterAnimator>();
        movement = new();
    }

    #endregion

    protected override void OnInitialize()
    {
        // The launch velocity comes from the initial state; body is assigned in Awake, which must
        // have run first.
        VelocityState initialState = (VelocityState)GetInitState();
        body.velocity = initialState.Velocity;

        characterAnimator.SetColorVariant(owner.GetCreateData().DefaultSkin ? 0 : 1);
        characterAnimator.GetBuffController().SetEmotion(BuffController.EmotionType.Angry, -1);

        health = MaxHealth;
        
        
        // With autoRelease off, the marker stays until OnRelease frees it.
        telegraph = EffectPool.SpawnAttached(StringDecoder.gta("포션몬스터_경고_붉은색_표시"), Vector3.zero, Quaternion.identity, transform);
        telegraph.autoRelease = false;
        telegraph.Particles.Stop(true);
    }
    
    void Update()
    {
        // Checked every frame. The marker stays visible for 0.2 s after the latest continuous-hurt
        // result, and each new one pushes the end time out.
        if (telegraph && EffectCategory.GetTime() > telegraphEndTime)
        {
            telegraph.SetVisible(false);
        }
    }

    public override void OnActivate()
    {
        movement.Sample(transform.position);

        Vector3 toOpponent = owner.Opponent.GetVisuals().headRenderer.transform.position - transform.position;

        // Facing comes from the opponent's head position: an opponent at a smaller x makes the
        // enemy face left.
        isFacingLeft = toOpponent.x < 0;
        
        characterAnimator.SetFacing(isFacingLeft, false);
        
        SecondaryBody().angularVelocity = AngularSpeed; //회전 속도
        
        // Positive spin is kept when the opponent's weapon is at the same or a smaller x, and
        // flipped to -630 when it is to the right.
        if ((owner.Opponent.Weapon.transform.position - transform.position).x > 0) SecondaryBody().angularVelocity *= -1; //반대로 회전
    }
    
    public override void OnRelease()
    {
        EffectPool.Spawn(StringDecoder.gtb("감자적_파괴_폭팔"), transform.position, Quaternion.identity);
        EffectPool.Spawn(StringDecoder.gtb("감자_피격_체액"), transform.position, Quaternion.identity);
        AudioController.Play(StringDecoder.gtb("감자적_사망"));
            
        telegraph.Release(0f);
        Destroy(gameObject);
        
        // Destroy takes effect at the end of the frame, so this still runs; a broken weapon
        // reports finished from its own IsFinished.
        if (Weapon)
        {
            Weapon.IsBroken = true;
        }   
    }

    public override ISerializable CaptureState()
    {
        BodySnapshot snapshot;
        snapshot.Position = transform.position;
        snapshot.Angle = transform.eulerAngles.z;
        snapshot.Velocity = body.velocity;
        snapshot.FacingLeft = isFacingLeft;

        return snapshot;
    }
    
    public override void RestoreState(ISerializable state)
    {
        BodySnapshot snapshot = (BodySnapshot)state;
        transform.position = snapshot.Position;
        transform.eulerAngles = new Vector3(0, 0, snapshot.Angle); 
        body.velocity = snapshot.Velocity;
        
        isFacingLeft = snapshot.FacingLeft;
        characterAnimator.SetFacing(isFacingLeft, false);
    }
    
    public override bool IsFinished()
    {
        return isDead;
    }
    
    /// <summary>
    /// Reused by GetContacts so collisions don't allocate; only the first contact is read.
    /// </summary>
    readonly ContactPoint2D[] contactBuffer =new  ContactPoint2D[2];

    private void OnCollisionEnter2D(Collision2D collision)
    {
        GameObject other = collision.collider.gameObject;
        // Contacts on any other layer are ignored before any physics response.
        if(other.layer == (int) PhysicsLayer.Ground || other.layer == (int) PhysicsLayer.WeaponHeadCollider || other.layer == (int) PhysicsLayer.WeaponGripCollider
                                      || other.layer == (int) PhysicsLayer.GetChangeAndBuff || other.layer == (int) PhysicsLayer.Prop0) {}
        else return;

        Vector2 point, normal;

        if (collision.GetContacts(contactBuffer) > 0)
        {
            point = contactBuffer[0].point;
            normal = contactBuffer[0].normal;
        }
        else return;
        
        float speed = movement.speed; //충돌전 이동 속력
        
        if (speed > 2f) //벽 반사는 2m/s 이상에서만
        {
            // Angle between up and the surface normal, from 0 to 180 degrees: a floor gives 0, a
            // vertical wall 90 and a ceiling 180.
            float normalAngle = Vector2.Angle(Vector2.up, normal);
            
            //윗면에만 반사
            if (normalAngle <= 90)
            {
                // Unlike the projectile bounce, the full prior speed is kept. Example: heading
                // (1,0) into a wall with normal (-1,0) blends to (1,0), reflects to (-1,0) and
                // leaves at the same speed.
                Vector3 reflectedVelocity = Vector2.Reflect(Vector2.Lerp(movement.CurrVel.normalized, -normal, 0.33333f),normal) * speed; //충돌 직전에 현재 이동 방향 (반대방향 혼합), 법선기준 이동방향 반사, 법선 방향, 길이는 직전 이동속력.
                    
                body.velocity = reflectedVelocity;
            }
            
            if (other.layer == (int) PhysicsLayer.GetChangeAndBuff)
            {
                // Strictly below a side-on 90 degrees, so only contact from above reaches the
                // mover, which gets amount 0 and an upward direction.
                if (normalAngle <= 89)
                {
                    IMover mover = collision.rigidbody.GetComponent<IMover>();
                    if (owner.GetTeam() == mover.GetTeam())
                    {
                        // Same-team contact returns here, so no ground event is sent for it
                        // either.
                        return;
                    }
                    mover.ApplyHit(HurtType.StepDown, 0, point, Vector2.up);
                }
            }

            //지면충돌
            HitEvent hitEvent = default;
            // Sent for every accepted layer above 2 m/s, not only the ground; ApplyResult then
            // picks the landing sound from the speed.
            hitEvent.Kind = HitKind.Ground;
            hitEvent.Position = point;
            hitEvent.Direction = normal;
            SendEvent(hitEvent);
        }
    }

    void StartTelegraph(Vector2 position, Vector2 direction)
    {
        telegraph.Place(position, Quaternion.LookRotation(direction), transform);
        telegraph.SetVisible(true);
        // Uses the same clock that Update compares against.
        telegraphEndTime = EffectCategory.GetTime() + 0.2f;
    }

    #region 인터페이스 구현
    
    public Vector2 GetPosition()
    {
        // The hit position reported to attackers is the renderer's bounds centre, not the
        // transform origin.
        return BoundsRenderer.bounds.center;
    }
    
    public Transform AttachedTransform()
    {
        return transform;
    }
    
    public Rigidbody2D Body()
    {
        return body;
    }
    
    public Rigidbody2D SecondaryBody()
    {
        // Requires Weapon to be set; OnActivate spins this body.
        return Weapon.Body();
    }
    
    public void ApplyHit(HurtType kind, int amount, Vector2 point, Vector2 normal)
    {
        // Example: four hits of 750 take 3000 down to 0, and the fourth sets isDead without
        // sending any event.
        health -= amount;
        if (health <= 0)
        {
            isDead = true;
            return;
        }
        
        // Only these three kinds produce a one-shot hurt event; kinds not listed, such as
        // StepDown, change health alone.
        if (kind == HurtType.SmallHurt || kind == HurtType.Normal || kind == HurtType.WeaponBigHurt)
        {
            HitEvent hitEvent = default;
            hitEvent.Kind = HitKind.OneShotHurt;
            hitEvent.Position = point;
            hitEvent.Direction = normal;
            SendEvent(hitEvent);
        }
        else if (kind == HurtType.ContinuousHurt)
        {
            HitEvent hitEvent = default;
            hitEvent.Kind = HitKind.ContinuousHurt;
            hitEvent.Position = point;
            hitEvent.Direction = normal;
            SendEvent(hitEvent);
        }
    }
    
    public void ApplyStatus(HitType kind, float duration, ISerializable data = null)
    {
        
    }
    
    public void SetSpeedLevel(int level)
    {
        
        
    }

    public PlayerTeam GetTeam()
    {
        return owner.GetTeam();
    }

    public int GetPlayerId()
    {
        return owner.GetPlayerId();
    }

    public Vector2 Velocity()
    {
        return movement.CurrVel;
    }

    public float Speed()
    {
        return movement.speed;
    }
    #endregion

    public override void ApplyResult(ISerializable result)
    {
        // The cast assumes that every result reaching this entity is a HitEvent.
        HitEvent hitEvent = (HitEvent)result;

        switch (hitEvent.Kind)
        {
            case HitKind.OneShotHurt:
                characterAnimator.GetAnimator().SetTrigger(StringDecoder.gtc(""));
                EffectPool.SpawnAttached(StringDecoder.gtc(""), hitEvent.Position, Quaternion.LookRotation(hitEvent.Direction), transform);
                AudioController.Play(StringDecoder.gtc(""));
                break;
            case HitKind.ContinuousHurt:
                StartTelegraph(hitEvent.Position, hitEvent.Direction);
                break;
            case HitKind.Ground:
                EffectPool.Spawn(StringDecoder.gtc(""), hitEvent.Position, Quaternion.LookRotation(hitEvent.Direction));
                characterAnimator.GetAnimator().SetTrigger(StringDecoder.gtc(""));

                // Uses the current sampled speed, since the event carries only kind, position and
                // direction. The bands are below 4, 4–6, 6–8, 8–10, and 10 or more; a speed of 5
                // picks the second.
                float speed = movement.speed;
                if (speed < 4f)
                {
                    AudioController.Play(StringDecoder.gtc(""));
                }
                else if (speed < 6f)
                {
                    AudioController.Play(StringDecoder.gtc(""));
                }
                else if (speed < 8f)
                {
                    AudioController.Play(StringDecoder.gtc(""));
                }
                else if (speed < 10f)
                {
                    AudioController.Play(StringDecoder.gtc(""));
                }
                else
                {
                    AudioController.Play(StringDecoder.gtc(""));
                }
                break;
            // _End is a sentinel with no visuals; any unknown kind throws.
            case HitKind._End:
                return;
            default:
                throw new System.ArgumentOutOfRangeException();
        }
    }
    
    #region 리플리케이션
    
    public struct VelocityState : ISerializable
    {
        public Vector2 Velocity;

        public void Read(StateStream stream)
        {
            Velocity = ValueCodec.ReadVector2(stream);
        }
    
        public void Write(StateStream stream)
        {
            ValueCodec.WriteVector2(stream, Velocity);
        }

        public int GetSize()
        {
            return SizeTable.Vector2Size();
        }
    }
    
    public struct BodySnapshot : ISerializable
    {
        public Vector2 Position;
        public float Angle;
        public Vector2 Velocity;
        public bool FacingLeft;
    
        public void Read(StateStream stream)
        {
            Position = ValueCodec.ReadPosition(stream);
            Angle = ValueCodec.ReadAngle(stream);
            Velocity = ValueCodec.ReadVector2(stream);
            FacingLeft = stream.ReadBool();
        }
    
        public void Write(StateStream stream)
        {
            ValueCodec.WritePosition(stream, Position);
            ValueCodec.WriteAngle(stream, Angle);
            ValueCodec.WriteVector2(stream, Velocity);
            stream.WriteBool(FacingLeft);
        }

        public int GetSize()
        {
            // The trailing 1 accounts for the FacingLeft flag, which is written last.
            return SizeTable.PositionSize() + SizeTable.AngleSize() + SizeTable.Vector2Size() + 1;
        }
    }
    #endregion
}

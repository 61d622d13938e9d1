/*
 * A projectile body that starts with a launch velocity, bounces off whatever it touches, and
 * finishes on its first contact with a weapon head. Awake creates the movement tracker and
 * OnActivate samples the position into it. The collision handler reads that tracker's speed and
 * heading to work out each bounce. Position and velocity are captured and restored together as one
 * snapshot.
 */
using UnityEngine;

public class BouncingProjectile : SyncedEntity
{
    /// <summary>
    /// Initial state read in OnInitialize; it carries only the launch velocity.
    /// </summary>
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
    
    /// <summary>
    /// Snapshot used by CaptureState and RestoreState; Read must consume the fields in the same
    /// order Write emits them, position first.
    /// </summary>
    public struct PositionVelocitySnapshot : ISerializable
    {
        public Vector2 Position;
        public Vector2 Velocity;
    
        public void Read(StateStream stream)
        {
            Position = ValueCodec.ReadPosition(stream);
            Velocity = ValueCodec.ReadVector2(stream);
        }
    
        public void Write(StateStream stream)
        {
            ValueCodec.WritePosition(stream, Position);
            ValueCodec.WriteVector2(stream, Velocity);
        }

        public int GetSize()
        {
            return SizeTable.PositionSize() + SizeTable.Vector2Size();
        }
    }
    
    private Rigidbody2D body;
    
    /// <summary>
    /// Amount passed to the weapon owner's ApplyHit; at zero or below, a weapon-head contact sends
    /// nothing but still finishes the projectile.
    /// </summary>
    public int ChangeAmount = 1;

    [Range(0.0f, 1.0f)]
    [HideInInspector] public float SlideFactor = 0.3333f; 
    [Range(0.0f, 1.0f)]
    [HideInInspector] public float BounceStrength = 0.5555f; 
    
    private bool isFinished;
    
    //무브먼트
    private MovementProperty movement;

    private Collider2D lastWeaponCollider;

    void Awake()
    {
        body = GetComponent<Rigidbody2D>();
        movement  = new MovementProperty();
    }
    
    private void OnCollisionEnter2D(Collision2D collision)
    {
        Collider2D hitCollider = collision.collider;
        
        if(hitCollider.gameObject.layer == (int) PhysicsLayer.WeaponHeadCollider)
        {
            lastWeaponCollider = hitCollider;
            
            if (ChangeAmount > 0)
            {
                WeaponController weapon = lastWeaponCollider.GetComponentInParent<WeaponController>();
                // The weapon is matched by a substring of its GameObject name. A matching weapon's
                // owner takes the change directly, while any other weapon, or no WeaponController
                // found, leads to an event instead.
                if(weapon && weapon.name.Contains(StringDecoder.gtd("만능도끼"))) { weapon.owner.ApplyHit(HurtType.TongQianChange,  ChangeAmount, Vector2.zero, Vector2.zero); }
                else
                {
                    SendEvent(default);
                }
            }

            // Set whatever ChangeAmount is, so any weapon-head contact finishes the projectile and
            // skips the bounce below.
            isFinished = true;
            return;
        }
        
        //작은 도끼 계속 밀어낸다
        if (collision.contacts.Length == 0) return;
        
        ContactPoint2D contact = collision.contacts[0];
        
        // The current heading is blended toward the surface by SlideFactor and then mirrored about
        // the normal; the blend is not renormalized. Example: heading (0.707,-0.707) onto a floor
        // with normal (0,1) blends to about (0.471,-0.805) and reflects to (0.471,0.805). At speed
        // 6 × 0.5555 that gives roughly (1.57,2.68).
        Vector3 slideDirection = Vector2.Lerp(movement.CurrVel.normalized, -contact.normal, SlideFactor); // 관성
        Vector3 bounceVelocity = movement.speed * BounceStrength * Vector2.Reflect(slideDirection, contact.normal); //미끄러지는 방향
        
        body.velocity = bounceVelocity;
    }
    
    protected override void OnInitialize()
    {
        BouncingProjectile.VelocityState initState = (BouncingProjectile.VelocityState)GetInitState(); 
        body.velocity = initState.Velocity;
    }
    
    public override void OnActivate()
    {
        // Feeds the position to the tracker whose speed and CurrVel the bounce math reads.
        movement.Sample(transform.position);
    }
    
    public override void OnRelease()
    {
        //사망 효과를 재생하도 되고, 폭발 시킬수도 있고.
        EffectPool.Spawn(StringDecoder.gte("투척용도끼_파괴_폭발"), transform.position , Quaternion.identity);
        
        Destroy(gameObject);
    }
    
    public override bool IsFinished()
    {
        return isFinished;
    }

    public override void ApplyResult(ISerializable result)
    {
        // Plays the same effect and sound whatever the result holds.
        EffectPool.Spawn(StringDecoder.gtf("투척용도끼_피격_철퍽"), transform.position , Quaternion.identity);
        AudioController.Play(StringDecoder.gtf("총기.공통_명중_철퍽"));
    }
    
    public override ISerializable CaptureState()
    {
        PositionVelocitySnapshot snapshot;
        snapshot.Position = transform.position;
        snapshot.Velocity = body.velocity;

        return snapshot;
    }
    
    public override void RestoreState(ISerializable data)
    {
        PositionVelocitySnapshot snapshot = (PositionVelocitySnapshot)data;
        transform.position = snapshot.Position;
        body.velocity = snapshot.Velocity;
    }
}

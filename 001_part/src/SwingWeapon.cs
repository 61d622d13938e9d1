/*
 * A weapon body with a hinge joint that syncs its position, angle and velocity and deals steady
 * damage through its head collider to movers of the other team. It finishes once IsBroken is set,
 * which the carrying GroundEnemy does on release, and OnInitialize clears the flag.
 */
using UnityEngine;

public class SwingWeapon : SyncedEntity
{
    
    public struct SwingSnapshot : ISerializable
    {
        public Vector2 Position;
        public float Angle;
        public Vector2 Velocity;
    
        public void Read(StateStream stream)
        {
            Position = ValueCodec.ReadPosition(stream);
            Angle = ValueCodec.ReadAngle(stream);
            Velocity = ValueCodec.ReadVector2(stream);
        }
    
        public void Write(StateStream stream)
        {
            ValueCodec.WritePosition(stream, Position);
            ValueCodec.WriteAngle(stream, Angle);
            ValueCodec.WriteVector2(stream, Velocity);
        }

        public int GetSize()
        {
            return SizeTable.PositionSize() + SizeTable.AngleSize() + SizeTable.Vector2Size();
        }
    }
    
    private Rigidbody2D body;
    private HingeJoint2D hinge;

    public Collider2D WeaponHeadCollider;
    
    public bool IsBroken;
    
    /// <summary>
    /// Reused by GetContacts on each physics step; only the first contact is read.
    /// </summary>
    readonly ContactPoint2D[] contactBuffer =new  ContactPoint2D[2];
    
    /// <summary>
    /// Exposed so that the carrying enemy can set its spin.
    /// </summary>
    public Rigidbody2D Body()
    {
        return body;
    }

    public HingeJoint2D Hinge()
    {
        return hinge;
    }
    
    private void Awake()
    {
        body = GetComponent<Rigidbody2D>();
        hinge = GetComponent<HingeJoint2D>();
    }

    #region 유니티 이벤트
    
    protected override void OnInitialize()
    {
        // Cleared so the weapon starts unfinished; it stays so until something else sets the flag.
        IsBroken = false;
    }
    
    public override void OnActivate()
    {
        
    }
    
    public override void OnRelease()
    {
        Destroy(gameObject);
    }

    public override ISerializable CaptureState()
    {
        SwingSnapshot snapshot;
        snapshot.Position = transform.position;
        snapshot.Angle = transform.eulerAngles.z;
        snapshot.Velocity = body.velocity;

        return snapshot;
    }
    
    public override void RestoreState(ISerializable data)
    {
        SwingSnapshot snapshot = (SwingSnapshot)data;
        transform.position = snapshot.Position;
        transform.eulerAngles = new Vector3(0, 0, snapshot.Angle); 
        body.velocity = snapshot.Velocity;
    }
    
    public override bool IsFinished()
    {
        return IsBroken;
    }
    #endregion

    /// <summary>
    /// Runs every physics step while the bodies touch, so the damage repeats: a GroundEnemy at 3000
    /// health needs 300 steps of 10. Each of those hits on a GroundEnemy also shows its warning
    /// marker.
    /// </summary>
    private void OnCollisionStay2D(Collision2D collision)
    {
        if (collision.GetContacts(contactBuffer) == 0) return;

        Vector2 point = contactBuffer[0].point;
        Vector2 normal = contactBuffer[0].normal;

        // otherCollider is this weapon's own collider in the contact, so only touches made with
        // the head collider count.
        int ownLayer = collision.otherCollider.gameObject.layer;
        int hitLayer = collision.collider.gameObject.layer;
        
        if (ownLayer == (int)PhysicsLayer.WeaponHeadCollider)
        {
            if (hitLayer == (int) PhysicsLayer.GetChangeAndBuff)
            {
                IMover target = collision.rigidbody.GetComponent<IMover>();
                if (owner.GetTeam() != target.GetTeam()) //We플레이어끼리 충돌 무시
                {
                    target.ApplyHit(HurtType.ContinuousHurt, 10, point, normal);
                }
            }
        }
    }
    
    #region Gimmick
    
    Vector2 GetTipPoint()
    {
        var tf = transform;
        Vector2 tip = tf.position + (tf.right) * 2.5f;
        Debug.DrawLine(tf.position, tip, Color.red);
        return tip;
    }

    #endregion
}

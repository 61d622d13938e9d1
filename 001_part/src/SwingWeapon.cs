using UnityEngine;

public class SwingWeapon : SyncedEntity
{
    
    public struct SwingSnapshot : ISerializable
    {
        public Vector2 Position;
        public float Angle;
        public Vector2 Velocity;
    
        public void Read(pl a)
        {
            Position = pn.edp(a);
            Angle = pn.edy(a);
            Velocity = pn.edg(a);
        }
    
        public void Write(pl a)
        {
            pn.edo(a, Position);
            pn.edx(a, Angle);
            pn.edf(a, Velocity);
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
    
    readonly ContactPoint2D[] contactBuffer =new  ContactPoint2D[2];
    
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
        SwingSnapshot s;
        s.Position = transform.position;
        s.Angle = transform.eulerAngles.z;
        s.Velocity = body.velocity;

        return s;
    }
    
    public override void RestoreState(ISerializable a)
    {
        SwingSnapshot s = (SwingSnapshot)a;
        transform.position = s.Position;
        transform.eulerAngles = new Vector3(0, 0, s.Angle); 
        body.velocity = s.Velocity;
    }
    
    public override bool IsFinished()
    {
        return IsBroken;
    }
    #endregion

    private void OnCollisionStay2D(Collision2D a)
    {
        if (a.GetContacts(contactBuffer) == 0) return;

        Vector2 m = contactBuffer[0].point;
        Vector2 n = contactBuffer[0].normal;

        int otherLayer = a.otherCollider.gameObject.layer;
        int layer = a.collider.gameObject.layer;
        
        if (otherLayer == (int)PhysicsLayer.WeaponHeadCollider)
        {
            if (layer == (int) PhysicsLayer.GetChangeAndBuff)
            {
                IMover e = a.rigidbody.GetComponent<IMover>();
                if (owner.GetTeam() != e.GetTeam()) //We플레이어끼리 충돌 무시
                {
                    e.ApplyHit(HurtType.ContinuousHurt, 10, m, n);
                }
            }
        }
    }
    
    #region Gimmick
    
    Vector2 GetTipPoint()
    {
        var a = transform;
        Vector2 g = a.position + (a.right) * 2.5f;
        Debug.DrawLine(a.position, g, Color.red);
        return g;
    }

    #endregion
}

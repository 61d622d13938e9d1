using UnityEngine;

public class BouncingProjectile : SyncedEntity
{
    public struct VelocityState : ISerializable
    {
        public Vector2 Velocity;

        public void Read(pl a)
        {
            Velocity = pn.edg(a);
        }
    
        public void Write(pl a)
        {
            pn.edf(a, Velocity);
        }

        public int GetSize()
        {
            return fv.bgw();
        }
    }
    
    public struct PositionVelocitySnapshot : ISerializable
    {
        public Vector2 Position;
        public Vector2 Velocity;
    
        public void Read(pl a)
        {
            Position = pn.edp(a);
            Velocity = pn.edg(a);
        }
    
        public void Write(pl a)
        {
            pn.edo(a, Position);
            pn.edf(a, Velocity);
        }

        public int GetSize()
        {
            return fv.bhf() + fv.bgw();
        }
    }
    
    private Rigidbody2D body;
    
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
    
    private void OnCollisionEnter2D(Collision2D a)
    {
        Collider2D g = a.collider;
        
        if(g.gameObject.layer == (int) PhysicsLayer.WeaponHeadCollider)
        {
            lastWeaponCollider = g;
            
            if (ChangeAmount > 0)
            {
                WeaponController wia = lastWeaponCollider.GetComponentInParent<WeaponController>();
                if(wia && wia.name.Contains(StringDecoder.gtd("만능도끼"))) { wia.owner.ApplyHit(HurtType.TongQianChange,  ChangeAmount, Vector2.zero, Vector2.zero); }
                else
                {
                    SendEvent(default);
                }
            }

            isFinished = true;
            return;
        }
        
        //작은 도끼 계속 밀어낸다
        if (a.contacts.Length == 0) return;
        
        ContactPoint2D k = a.contacts[0];
        
        Vector3 l = Vector2.Lerp(movement.bgn().normalized, -k.normal, SlideFactor); // 관성
        Vector3 m = movement.bgo() * BounceStrength * Vector2.Reflect(l, k.normal); //미끄러지는 방향
        
        body.velocity = m;
    }
    
    protected override void OnInitialize()
    {
        BouncingProjectile.VelocityState b = (BouncingProjectile.VelocityState)GetState(); 
        body.velocity = b.Velocity;
    }
    
    public override void OnActivate()
    {
        movement.bgp(transform.position);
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

    public override void ApplyResult(ISerializable a)
    {
        EffectPool.Spawn(StringDecoder.gtf("투척용도끼_피격_철퍽"), transform.position , Quaternion.identity);
        AudioController.bze(StringDecoder.gtf("총기.공통_명중_철퍽"));
    }
    
    public override ISerializable CaptureState()
    {
        PositionVelocitySnapshot s;
        s.Position = transform.position;
        s.Velocity = body.velocity;

        return s;
    }
    
    public override void RestoreState(ISerializable a)
    {
        PositionVelocitySnapshot s = (PositionVelocitySnapshot)a;
        transform.position = s.Position;
        body.velocity = s.Velocity;
    }
}

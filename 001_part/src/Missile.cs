using UnityEngine;

public class Missile : SyncedEntity
{
    public struct DirectionState : ISerializable
    {
        public Vector2 Direction;

        public void Read(pl a)
        {
            Direction = pn.edg(a);
        }
    
        public void Write(pl a)
        {
            pn.edf(a, Direction);
        }

        public int GetSize()
        {
            return fv.bgw();
        }
    }
    
    public struct SpeedSnapshot : ISerializable
    {
        public Vector2 Position;
        public float Angle;
        public float Speed;
    
        public void Read(pl a)
        {
            Position = pn.edp(a);
            Angle = pn.edy(a);
            Speed = pn.edj(a);
        }
    
        public void Write(pl a)
        {
            pn.edo(a, Position);
            pn.edx(a, Angle);
            pn.edi(a, Speed);
        }

        public int GetSize()
        {
            return fv.bhf() + fv.bho() + fv.bgz();
        }
    }
    
    private Rigidbody2D body;
    
    private bool isFinished;
    
    [System.NonSerialized]
    public int HitDamage = 750;
    
    [System.NonSerialized]
    public float MaxSpeed = 15;
    [System.NonSerialized]
    public float InitialSpeed = 1f;
    [System.NonSerialized]
    public float Acceleration = 30;
    
    Vector2 direction;
    float currentSpeed;
    
    void Awake()
    {
        body = GetComponent<Rigidbody2D>();
    }
    
    protected override void OnInitialize()
    {
        DirectionState b = (DirectionState)GetState();

        direction = b.Direction;
        currentSpeed = InitialSpeed;
        
        EffectPool.Spawn(StringDecoder.gtg("투원적_출발_FX") , owner.Weapon.BodySprite().bounds.center, Quaternion.identity);
        
        AudioController.Play(StringDecoder.gtg("마법사.투원온_점화_회전"),0.75f); 
        
    }
    
    public override void OnActivate()
    {
        currentSpeed += Acceleration * Time.fixedDeltaTime;
        currentSpeed = Mathf.Clamp(currentSpeed,currentSpeed, MaxSpeed);
        body.velocity = direction * currentSpeed;
    }
    
    public override void OnRelease()
    {
        body.simulated = false;

        var r = GetComponentsInChildren<ParticleSystem>();
        foreach (var p in r)
        {
            p.Stop();
        }
        
        Destroy(gameObject);
    }

    public override ISerializable CaptureState()
    {
        ClampToArena();
        
        SpeedSnapshot s;
        s.Position = transform.position;
        s.Angle = transform.eulerAngles.z;
        s.Speed = currentSpeed;

        return s;
    }
    
    public override void RestoreState(ISerializable a)
    {
        SpeedSnapshot s = (SpeedSnapshot)a;
        transform.position = s.Position;
        transform.eulerAngles = new Vector3(0, 0, s.Angle);
        currentSpeed = s.Speed; //누적된 스피드값
    }
    
    public override bool IsFinished()
    {
        if (transform.position.y > 15f || transform.position.y < -15f ||
            transform.position.x < -15f || transform.position.x > 15f)
        {
            ClampToArena(); //마지막 위치 갱신 전송
            isFinished = true;
        }
            
        return isFinished;
    }

    void ClampToArena()
    {
        Vector3 p = transform.position;
        p.x = Mathf.Clamp(p.x, -15, 15);
        p.y = Mathf.Clamp(p.y, -15, 15);
        transform.position = p;
    }

    private void OnTriggerEnter2D(Collider2D collider)
    {
        Collider2D col = collider;
        int index = col.gameObject.layer;
        Hit(index, col);
    }

    private void Hit(int a, Collider2D b)
    {
        if (a == (int) PhysicsLayer.GetChangeAndBuff)
        {
            IMover e = b.attachedRigidbody.GetComponent<IMover>();
            if (HitDamage > 0)
            {
                e.ApplyHit(HurtType.SmallHurt, HitDamage, e.GetPosition(), transform.position-e.AttachedTransform().position);
            }
        }
        else if (a == (int)PhysicsLayer.WeaponHeadCollider)
        {
        }           
        else if (a == (int)PhysicsLayer.WeaponGripCollider) {
            
        }
        else if (a == (int)PhysicsLayer.Hud) {
            
        }
        else if (a == (int)PhysicsLayer.Ground) {
            
        }
        else if (a == (int)PhysicsLayer.Default) {
            
        }
        else if (a == (int)PhysicsLayer.Prop0) {
            
        }
        else if (a == (int)PhysicsLayer.Prop1) {
            
        }
    }
}

using UnityEngine;

public partial class QuestLog : SyncedEntity
{
    public bool IsCharged;

    public int SlotIndex => slotIndex;
    
    public struct SlotSnapshot : ISerializable
    {
        public int Index;

        public void Read(pl a)
        {
            Index = pm.ecv(a, 0, 6);
        }
        
        public void Write(pl a)
        {
            pm.ecw(a, Index, 0, 6);
        }

        public int GetSize()
        {
            return pm.ecu(0, 6);
        }
    }

    public struct TransformSnapshot : ISerializable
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
            return fv.bhf() + fv.bho() + fv.bgw();
        }
    }
    
    private Rigidbody2D body;
    
    private bool isFinished; 
    private int slotIndex;
    
    private const float CameOutDuration = 0.6f; 
    private float remainingCameOut;

    private int hitCooldown = 0;
    private const int HitCooldownFrames = 6;

    [System.NonSerialized]
    public int ChargedDamage = 1500;
    [System.NonSerialized]
    public int NormalDamage = 750;

    #region 유니티 이벤트

    private void Awake()
    {
        body = GetComponent<Rigidbody2D>();
    }
    
    #endregion
    
    protected override void OnInitialize()
    {
        QuestLog.SlotSnapshot b = (QuestLog.SlotSnapshot)GetState();
        slotIndex = b.Index;
        
        remainingCameOut = CameOutDuration;
        
        this.x = MoveStage.CameOut;
    }
    
    public override void OnActivate()
    {
        if(hitCooldown>0) hitCooldown--;
        FollowTarget();
    }
    
    public override void OnRelease()
    {
        body.simulated = false;
        Destroy(gameObject);
    }
    
    public override void OnTick()
    {
        FollowTarget();
    }

    void FollowTarget()
    {
        bt s = (bt)owner.GetEffect(HitType.Jian);
        if (s != null)
        {
            Transform t = s.iz()[slotIndex];

            Transform p = transform;
            
            switch (this.x)
            {
                case MoveStage.CameOut:
                    p.position = (Vector2)Vector2.Lerp(s.iy().position, t.position, 1 - ( 1 * remainingCameOut / CameOutDuration));
                    p.rotation = t.rotation;
                    
                    remainingCameOut -= EffectCategory.GetFixedDeltaTime(); //도중에 끼어들수도 있는데 프레임을 따로 계산.
                    if (remainingCameOut <= 0)
                    {
                        this.x = MoveStage.Surround;
                    }
                    
                    break;
                case MoveStage.Surround:
                    p.position = t.position;
                    p.rotation = t.rotation;
                    break;
                default:
                    throw new System.ArgumentOutOfRangeException();
            }
        }
    }
    
    public override void ApplyResult(ISerializable a)
    {
        QuestProgressData b = (QuestProgressData) a;
        
        Debug.Log(StringDecoder.gsz("이펙트 필요") + b.ul);
        
        switch (b.ul)
        {
            case QuestStatus.OverExplode:
                EffectPool.Spawn(StringDecoder.gsz("이펙트 필요"), transform.position, Quaternion.identity);
                break;
            case QuestStatus.OverBroken:
                EffectPool.Spawn(StringDecoder.gsz("이펙트 필요"), transform.position, Quaternion.identity);
                WeaponController.PlayImpactSound((int) PhysicsLayer.WeaponHeadCollider,(int) PhysicsLayer.WeaponHeadCollider, 25);
                break;
            case QuestStatus._End:
                return;
            default:
                throw new System.ArgumentOutOfRangeException();
        }
    }
    
    public override ISerializable CaptureState()
    {
        TransformSnapshot a;
        a.Position = transform.position;
        a.Angle = transform.eulerAngles.z;
        a.Velocity = body.velocity;
        return a;
    }
    
    public override void RestoreState(ISerializable a)
    {
        TransformSnapshot b = (TransformSnapshot)a;
        Transform t = transform;
        t.position = b.Position;
        t.eulerAngles = new Vector3(0, 0, b.Angle);
        body.velocity = b.Velocity;
    }
    
    public override bool IsFinished()
    {
        if(owner.GetEffect(HitType.Jian) == null)
        {
            return true;
        }

        return isFinished;
    }

    private void OnTriggerEnter2D(Collider2D collider)
    {
        Collider2D col = collider;
        int index = col.gameObject.layer;
        Hit(index, col);
    }

    private void Hit(int a, Collider2D b)
    {
        if (hitCooldown > 0) return;
        
        if (a == (int)PhysicsLayer.GetChangeAndBuff)
        {
            IMover e = b.attachedRigidbody.GetComponent<IMover>();
            
            if ((Object)((e as Character))  != (Object)owner)
            {
                int damage = IsCharged ? ChargedDamage : NormalDamage;
                e.ApplyHit(HurtType.SmallHurt, damage, e.GetPosition(), transform.position-e.AttachedTransform().position);
                if (IsCharged)
                {
                    SendExplodeEvent();
                    hitCooldown = HitCooldownFrames;
                }
                else { SendExplodeEvent(); isFinished = true; }
            }
        }
        else if (a == (int)PhysicsLayer.WeaponHeadCollider)
        {
            if (IsCharged)
            {
                SendBrokenEvent();
                hitCooldown = HitCooldownFrames;
            }
            else { SendBrokenEvent(); isFinished = true; }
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

    void SendBrokenEvent()
    {
        if(isFinished) return;
        
        QuestProgressData b = default;
        b.ul = QuestStatus.OverBroken;
        b.uj = transform.position;
        b.um = transform.right;
        SendEvent(b);
    }
    void SendExplodeEvent() //적에 닿아 폭팔
    {
        if(isFinished) return;
        
        QuestProgressData b = default;
        b.ul = QuestStatus.OverExplode;
        b.uj = transform.position;
        b.um = transform.right;
        SendEvent(b);
    }
}

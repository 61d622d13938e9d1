/*
 * A piece that comes out from the owner's SwordRingAction effect to an assigned slot, then stays
 * locked to that slot and reacts to contact. OnInitialize reads the slot index and starts the
 * come-out stage. FollowTarget, called from both OnActivate and OnTick, moves the piece through
 * the stages. Contacts send explode or broken events, and ApplyResult spawns effects for those
 * kinds. An uncharged piece finishes on its first hit, while a charged one only pauses for a
 * cooldown; any piece finishes once the owner loses the effect.
 */
using UnityEngine;

public partial class QuestLog : SyncedEntity
{
    public bool IsCharged;

    public int SlotIndex => slotIndex;
    
    public struct SlotSnapshot : ISerializable
    {
        /// <summary>
        /// Written with bounds 0 and 6, so the slot index is expected in that range.
        /// </summary>
        public int Index;

        public void Read(StateStream stream)
        {
            Index = StreamCodec.ReadInt(stream, 0, 6);
        }
        
        public void Write(StateStream stream)
        {
            StreamCodec.WriteInt(stream, Index, 0, 6);
        }

        public int GetSize()
        {
            return BitCounter.IntBits(0, 6);
        }
    }

    public struct TransformSnapshot : ISerializable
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
    
    private bool isFinished; 
    private int slotIndex;
    
    /// <summary>
    /// Seconds the come-out move takes; remainingCameOut counts down from it.
    /// </summary>
    private const float CameOutDuration = 0.6f; 
    private float remainingCameOut;

    /// <summary>
    /// Counted down once per OnActivate; while it is above zero, Hit ignores everything.
    /// </summary>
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
        QuestLog.SlotSnapshot snapshot = (QuestLog.SlotSnapshot)GetInitState();
        slotIndex = snapshot.Index;
        
        remainingCameOut = CameOutDuration;
        
        this.moveStage = MoveStage.CameOut;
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
        // With no effect present, FollowTarget does nothing and IsFinished reports finished.
        SwordRingAction swordRing = (SwordRingAction)owner.GetEffect(HitType.Jian);
        if (swordRing != null)
        {
            // slotIndex must be a valid index into the ring's slots.
            Transform slot = swordRing.Slots()[slotIndex];

            Transform self = transform;
            
            switch (this.moveStage)
            {
                case MoveStage.CameOut:
                    // The interpolation factor rises from 0 to 1 as the time runs out. Example:
                    // with 0.3 s of 0.6 left, t = 0.5 and the piece sits halfway between the ring
                    // origin and the slot.
                    self.position = Vector2.Lerp(swordRing.Origin().position, slot.position, 1 - ( 1 * remainingCameOut / CameOutDuration));
                    self.rotation = slot.rotation;
                    
                    remainingCameOut -= EffectCategory.GetFixedDeltaTime(); //도중에 끼어들수도 있는데 프레임을 따로 계산.
                    // Every FollowTarget call advances the timer, so a step that runs both
                    // OnActivate and OnTick advances it twice. With a 0.02 s step and one call per
                    // step, Surround starts around the 30th call.
                    if (remainingCameOut <= 0)
                    {
                        this.moveStage = MoveStage.Surround;
                    }
                    
                    break;
                case MoveStage.Surround:
                    // From this stage on, the piece copies the slot exactly on each call.
                    self.position = slot.position;
                    self.rotation = slot.rotation;
                    break;
                default:
                    throw new System.ArgumentOutOfRangeException();
            }
        }
    }
    
    public override void ApplyResult(ISerializable result)
    {
        QuestProgressData progress = (QuestProgressData) result;
        
        Debug.Log(StringDecoder.gsz("이펙트 필요") + progress.Kind);
        
        switch (progress.Kind)
        {
            case QuestStatus.OverExplode:
                EffectPool.Spawn(StringDecoder.gsz("이펙트 필요"), transform.position, Quaternion.identity);
                break;
            case QuestStatus.OverBroken:
                EffectPool.Spawn(StringDecoder.gsz("이펙트 필요"), transform.position, Quaternion.identity);
                WeaponController.PlayImpactSound((int) PhysicsLayer.WeaponHeadCollider,(int) PhysicsLayer.WeaponHeadCollider, 25);
                break;
            // _End is a sentinel with no visuals; any other kind throws.
            case QuestStatus._End:
                return;
            default:
                throw new System.ArgumentOutOfRangeException();
        }
    }
    
    public override ISerializable CaptureState()
    {
        TransformSnapshot snapshot;
        snapshot.Position = transform.position;
        snapshot.Angle = transform.eulerAngles.z;
        snapshot.Velocity = body.velocity;
        return snapshot;
    }
    
    public override void RestoreState(ISerializable data)
    {
        TransformSnapshot snapshot = (TransformSnapshot)data;
        Transform t = transform;
        t.position = snapshot.Position;
        t.eulerAngles = new Vector3(0, 0, snapshot.Angle);
        body.velocity = snapshot.Velocity;
    }
    
    public override bool IsFinished()
    {
        // Losing the owner's effect finishes the piece whatever its own flag says.
        if(owner.GetEffect(HitType.Jian) == null)
        {
            return true;
        }

        return isFinished;
    }

    private void OnTriggerEnter2D(Collider2D collider)
    {
        Collider2D col = collider;
        int layer = col.gameObject.layer;
        Hit(layer, col);
    }

    private void Hit(int layer, Collider2D collider)
    {
        if (hitCooldown > 0) return;
        
        if (layer == (int)PhysicsLayer.GetChangeAndBuff)
        {
            IMover mover = collider.attachedRigidbody.GetComponent<IMover>();
            
            // Only the owner is skipped; a mover that is not a Character casts to null and is
            // still hit.
            if ((mover as Character) != owner)
            {
                // A charged piece waits HitCooldownFrames activations (6) after a hit before it
                // can hit again; an uncharged one finishes after sending its event.
                int damage = IsCharged ? ChargedDamage : NormalDamage;
                mover.ApplyHit(HurtType.SmallHurt, damage, mover.GetPosition(), transform.position-mover.AttachedTransform().position);
                if (IsCharged)
                {
                    SendExplodeEvent();
                    hitCooldown = HitCooldownFrames;
                }
                else { SendExplodeEvent(); isFinished = true; }
            }
        }
        else if (layer == (int)PhysicsLayer.WeaponHeadCollider)
        {
            // A weapon-head contact deals no damage; it only sends a broken event, with the same
            // charged and uncharged split.
            if (IsCharged)
            {
                SendBrokenEvent();
                hitCooldown = HitCooldownFrames;
            }
            else { SendBrokenEvent(); isFinished = true; }
        }
        
        else if (layer == (int)PhysicsLayer.WeaponGripCollider) {
            
        }
        
        else if (layer == (int)PhysicsLayer.Hud) {
            
        }
        else if (layer == (int)PhysicsLayer.Ground) {
            
        }
        else if (layer == (int)PhysicsLayer.Default) {
            
        }
        else if (layer == (int)PhysicsLayer.Prop0) {
            
        }
        else if (layer == (int)PhysicsLayer.Prop1) {
            
        }
    }

    void SendBrokenEvent()
    {
        // Hit sets isFinished only after calling this, so the final event still goes out; later
        // calls send nothing.
        if(isFinished) return;
        
        QuestProgressData progress = default;
        progress.Kind = QuestStatus.OverBroken;
        // The direction is the piece's local right axis at the moment of contact.
        progress.Position = transform.position;
        progress.Direction = transform.right;
        SendEvent(progress);
    }
    void SendExplodeEvent() //적에 닿아 폭팔
    {
        if(isFinished) return;
        
        QuestProgressData progress = default;
        progress.Kind = QuestStatus.OverExplode;
        progress.Position = transform.position;
        progress.Direction = transform.right;
        SendEvent(progress);
    }
}

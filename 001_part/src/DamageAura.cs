/*
 * A damage zone that follows a target collider and hurts and shocks movers on one layer for every
 * physics step they overlap it. OnActivate keeps it pinned to the target, OnTriggerStay2D applies
 * the damage, and IsFinished counts ticks. It ends after a fixed number of finish checks or once
 * the target is gone. OnRelease stops the sparks and the physics, then destroys the object after a
 * delay. Only position is synced.
 */
using DG.Tweening;
using UnityEngine;

public class DamageAura : SyncedEntity
{
    public bool IsEmpowered; //우리팀 특수강화 상태 여부, 적은 나쁨
    
    public Collider2D SecondaryCollider;
    
    public Collider2D RotatingCollider;
    public Collider2D TargetCollider;
    
    #region 시각화
    public ParticleSystem Sparks;

    /// <summary>
    /// Number of IsFinished calls the aura lasts; each call counts one tick, so extra calls shorten
    /// its life.
    /// </summary>
    [System.NonSerialized]
    public int MaxTicks = 48;
    [System.NonSerialized]
    public int BaseDamage =26;
    #endregion
    
    //지속 판정
    int tickCount = 0; //지속 판정 타이밍

    private Rigidbody2D body;

    #region 내부 이벤트
    
    private void Awake()
    {
        body = GetComponent<Rigidbody2D>();
    }
    #endregion

    protected override void OnInitialize()
    {
        
    }
    
    public override void OnActivate()
    {
        if(TargetCollider)
        {
            body.position = TargetCollider.bounds.center; //Freeze는 추적
            RotatingCollider.transform.rotation = TargetCollider.transform.rotation; //절단은 회전을 복제
        }
    }
    
    public override void OnRelease()
    {
        Sparks.Stop();
        body.simulated = false;
        
        // Physics is turned off first, so no trigger hits land during the 0.6 s before the object
        // is destroyed.
        TweenHelper.DelayedCall(EffectCategory.ChannelKind.General,0.6f,DestroySelf);
    }

    void DestroySelf()
    {
        Destroy(gameObject);
    }

    public override ISerializable CaptureState()
    {
        PositionState state;
        state.Position = transform.position;
        return state;
    }
    
    public override void RestoreState(ISerializable data)
    {
        PositionState state = (PositionState)data;
        transform.position = state.Position;
    }
    
    public override bool IsFinished()
    {
        tickCount += 1;
        if (tickCount == MaxTicks) //내부 타이머가 완료되었을 때 콜라이더 해제. 
        {
            return true;
        }
        
        if(!TargetCollider) //가시성을 위해 몇 초동안은 유지하지만 보이는 대상이 없을 시 종료
        {
            return true;
        }
        
        return false;
    }

    private void OnTriggerStay2D(Collider2D collider)
    {
        if (collider.gameObject.layer == (int)PhysicsLayer.GetChangeAndBuff)
        {
            IMover target = collider.attachedRigidbody.GetComponent<IMover>();
            
            // Example: when not empowered, 26 × 0.6 = 15.6 truncates to 15, and an ally of the
            // owner then takes 7. When empowered, the damage is 26, or 13 to an ally.
            float damageFactor = IsEmpowered == true ? 1 : 0.6f;
            int damage = (int) (BaseDamage * damageFactor);
            
            if (owner.GetTeam() == target.GetTeam())
            {
                damage = damage / 2;
            }
            

            // The knockback direction is horizontal and points from the target toward the aura's
            // x; equal x gives +right, since Mathf.Sign(0) is 1.
            target.ApplyHit(HurtType.ContinuousHurt, damage, target.GetPosition(),Vector3.right * Mathf.Sign((transform.position - target.AttachedTransform().position).x));
            target.ApplyStatus(HitType.Shock, 0.5f, null);
        }
    }

    public struct PositionState : ISerializable
    {
        public Vector2 Position;

        public void Read(StateStream stream)
        {
            Position = ValueCodec.ReadPosition(stream);
        }

        public void Write(StateStream stream)
        {
            ValueCodec.WritePosition(stream, Position);
        }

        public int GetSize()
        {
            return SizeTable.PositionSize();
        }
    }
}

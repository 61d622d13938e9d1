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
        VelocityState b = (VelocityState)GetState();
        body.velocity = b.Velocity;

        characterAnimator.SetColorVariant(owner.GetCreateData().DefaultSkin ? 0 : 1);
        characterAnimator.GetBuffController().SetEmotion(BuffController.EmotionType.Angry, -1);

        health = MaxHealth;
        
        
        telegraph = EffectPool.SpawnAttached(StringDecoder.gta("포션몬스터_경고_붉은색_표시"), Vector3.zero, Quaternion.identity, transform);
        telegraph.bfj = false;
        telegraph.bmp().Stop(true);
    }
    
    void Update()
    {
        if (telegraph && EffectCategory.GetTime() > telegraphEndTime)
        {
            telegraph.bmu(false);
        }
    }

    public override void OnActivate()
    {
        movement.bgp(transform.position);

        Vector3 v = owner.Opponent.GetVisuals().headRenderer.transform.position - transform.position;

        isFacingLeft = v.x < 0;
        
        characterAnimator.SetFacing(isFacingLeft, false);
        
        SecondaryBody().angularVelocity = AngularSpeed; //회전 속도
        
        if ((owner.Opponent.Weapon.transform.position - transform.position).x > 0) SecondaryBody().angularVelocity *= -1; //반대로 회전
    }
    
    public override void OnRelease()
    {
        EffectPool.Spawn(StringDecoder.gtb("감자적_파괴_폭팔"), transform.position, Quaternion.identity);
        EffectPool.Spawn(StringDecoder.gtb("감자_피격_체액"), transform.position, Quaternion.identity);
        AudioController.Play(StringDecoder.gtb("감자적_사망"));
            
        telegraph.bmr();
        Destroy(gameObject);
        
        if (Weapon)
        {
            Weapon.IsBroken = true;
        }   
    }

    public override ISerializable CaptureState()
    {
        BodySnapshot s;
        s.Position = transform.position;
        s.Angle = transform.eulerAngles.z;
        s.Velocity = body.velocity;
        s.FacingLeft = isFacingLeft;

        return s;
    }
    
    public override void RestoreState(ISerializable a)
    {
        BodySnapshot s = (BodySnapshot)a;
        transform.position = s.Position;
        transform.eulerAngles = new Vector3(0, 0, s.Angle); 
        body.velocity = s.Velocity;
        
        isFacingLeft = s.FacingLeft;
        characterAnimator.SetFacing(isFacingLeft, false);
    }
    
    public override bool IsFinished()
    {
        return isDead;
    }
    
    readonly ContactPoint2D[] contactBuffer =new  ContactPoint2D[2];

    private void OnCollisionEnter2D(Collision2D a)
    {
        GameObject g = a.collider.gameObject;
        if(g.layer == (int) PhysicsLayer.Ground || g.layer == (int) PhysicsLayer.WeaponHeadCollider || g.layer == (int) PhysicsLayer.WeaponGripCollider
                                      || g.layer == (int) PhysicsLayer.GetChangeAndBuff || g.layer == (int) PhysicsLayer.Prop0) {}
        else return;

        Vector2 i, j;

        if (a.GetContacts(contactBuffer) > 0)
        {
            i = contactBuffer[0].point;
            j = contactBuffer[0].normal;
        }
        else return;
        
        float k = movement.bgo(); //충돌전 이동 속력
        
        if (k > 2f) //벽 반사는 2m/s 이상에서만
        {
            float angleYes = Vector2.Angle(Vector2.up, j);
            
            //윗면에만 반사
            if (angleYes <= 90)
            {
                Vector3 l = Vector2.Reflect(Vector2.Lerp(movement.bgn().normalized, -j, 0.33333f),j) * k; //충돌 직전에 현재 이동 방향 (반대방향 혼합), 법선기준 이동방향 반사, 법선 방향, 길이는 직전 이동속력.
                    
                body.velocity = l;
            }
            
            if (g.layer == (int) PhysicsLayer.GetChangeAndBuff)
            {
                if (angleYes <= 89)
                {
                    IMover e = a.rigidbody.GetComponent<IMover>();
                    if (owner.GetTeam() == e.GetTeam())
                    {
                        return;
                    }
                    e.ApplyHit(HurtType.StepDown, 0, i, Vector2.up);
                }
            }

            //지면충돌
            HitEvent c = default;
            c.ul = HitKind.Ground;
            c.uj = i;
            c.um = j;
            SendEvent(c);
        }
    }

    void StartTelegraph(Vector2 a, Vector2 b)
    {
        telegraph.bmv(a, Quaternion.LookRotation(b), transform);
        telegraph.bmu(true);
        telegraphEndTime = EffectCategory.GetTime() + 0.2f;
    }

    #region 인터페이스 구현
    
    public Vector2 GetPosition()
    {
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
        return Weapon.Body();
    }
    
    public void ApplyHit(HurtType a, int b, Vector2 c, Vector2 d)
    {
        health -= b;
        if (health <= 0)
        {
            isDead = true;
            return;
        }
        
        if (a == HurtType.SmallHurt || a == HurtType.Normal || a == HurtType.WeaponBigHurt)
        {
            HitEvent g = default;
            g.ul = HitKind.OneShotHurt;
            g.uj = c;
            g.um = d;
            SendEvent(g);
        }
        else if (a == HurtType.ContinuousHurt)
        {
            HitEvent g = default;
            g.ul = HitKind.ContinuousHurt;
            g.uj = c;
            g.um = d;
            SendEvent(g);
        }
    }
    
    public void ApplyStatus(HitType a, float b, ISerializable c = null)
    {
        
    }
    
    public void SetSpeedLevel(int a)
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
        return movement.bgn();
    }

    public float Speed()
    {
        return movement.bgo();
    }
    #endregion

    public override void ApplyResult(ISerializable a)
    {
        HitEvent b = (HitEvent)a;

        switch (b.ul)
        {
            case HitKind.OneShotHurt:
                characterAnimator.GetAnimator().SetTrigger(StringDecoder.gtc(""));
                EffectPool.SpawnAttached(StringDecoder.gtc(""), b.uj, Quaternion.LookRotation(b.um), transform);
                AudioController.Play(StringDecoder.gtc(""));
                break;
            case HitKind.ContinuousHurt:
                StartTelegraph(b.uj, b.um);
                break;
            case HitKind.Ground:
                EffectPool.Spawn(StringDecoder.gtc(""), b.uj, Quaternion.LookRotation(b.um));
                characterAnimator.GetAnimator().SetTrigger(StringDecoder.gtc(""));

                float speed = movement.bgo();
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
    
    public struct BodySnapshot : ISerializable
    {
        public Vector2 Position;
        public float Angle;
        public Vector2 Velocity;
        public bool FacingLeft;
    
        public void Read(pl a)
        {
            Position = pn.edp(a);
            Angle = pn.edy(a);
            Velocity = pn.edg(a);
            FacingLeft = a.eam();
        }
    
        public void Write(pl a)
        {
            pn.edo(a, Position);
            pn.edx(a, Angle);
            pn.edf(a, Velocity);
            a.eal(FacingLeft);
        }

        public int GetSize()
        {
            return fv.bhf() + fv.bho() + fv.bgw() + 1;
        }
    }
    #endregion
}

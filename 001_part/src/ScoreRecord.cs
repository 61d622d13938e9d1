using System;
using DG.Tweening;
using UnityEngine;

public partial class ScoreRecord : SyncedEntity
{
    public bool HasAttack;
    public bool HasHeal;
    private const int AttackCooldown = 60;
    public LineRenderer attackLine;
    public LineRenderer healLine;
    public ParticleSystem attackBurst;
    public ParticleSystem healBurst;
    public ParticleSystem attackCharge;
    public ParticleSystem healCharge;
    public BeamEffect attackEffect;
    public BeamEffect healEffect;

    private Rigidbody2D body;
    private SpriteRenderer spriteRenderer;
    private Transform animatedPart;

    private int remainingTicks;
    private int attackTimer;
    private int healTimer;

    private float elapsed = 0f;

    [NonSerialized]
    public int Lifetime = 360;

    [NonSerialized]
    public int AttackDamage = 200;

    [NonSerialized]
    public int HealAmount = 150;

    [NonSerialized]
    public float Radius = 4;

    private void Awake()
    {
        body = GetComponent<Rigidbody2D>();
        spriteRenderer = GetComponentInChildren<SpriteRenderer>();
        animatedPart = transform.Find(StringDecoder.gss("KW5pbWF0ZWRQYXJ0"));
    }

    public void SetSortingOrder(int sortingOrder) => spriteRenderer.sortingOrder = sortingOrder;

    private void TryAttack()
    {
        Character parent = owner.Opponent;
        if (parent.IsDead()) return;
        bool nearEnough = Vector2.Distance(parent.GetVisuals().bodyRenderer.bounds.center, transform.position) <= Radius;
        if (attackTimer <= 0 & nearEnough)
        {
            attackTimer = AttackCooldown;
            ScoreData hitAction = new ScoreData
            {
                ul = ScoreTier.Attack,
                vy = parent.GetId()
            };
            SendEvent(hitAction);
            parent.ApplyHit(HurtType.SilentHurt, AttackDamage, parent.GetVisuals().bodyRenderer.transform.position, Vector2.up);
        }
        else
        {
            attackTimer--;
        }
    }

    private void TryHeal()
    {
        Character target = owner;
        if (target.IsDead()) return;
        bool isCloser = Vector2.Distance(target.GetVisuals().bodyRenderer.bounds.center, transform.position) <= Radius;
        if (healTimer <= 0 & isCloser)
        {
            healTimer = AttackCooldown;
            ScoreData healAction = new ScoreData
            {
                ul = ScoreTier.Heal,
                vy = target.GetId()
            };
            SendEvent(healAction);
            target.ApplyHit(HurtType.Heal, HealAmount, Vector2.zero,
                Vector2.zero);
        }
        else
        {
            healTimer--;
        }
    }

    private void Finish()
    {
        if (HasAttack)
        {
            attackCharge.Stop(true);
            attackBurst.Play(true);
            TweenHelper.blj(EffectCategory.ChannelKind.General, attackLine.material, "_Alpha", 0, 0.5f);
        }

        if (HasHeal)
        {
            healCharge.Stop(true);
            healBurst.Play(true);
            TweenHelper.blj(EffectCategory.ChannelKind.General, healLine.material, "_Alpha", 0, 0.5f);
        }

        animatedPart.gameObject.SetActive(false);
        TweenHelper.bkz(EffectCategory.ChannelKind.General, 1, DestroySelf);
    }

    protected override void OnInitialize()
    {
        TowerVelocity data = (TowerVelocity) GetState();
        body.velocity = data.Velocity;
        remainingTicks = Lifetime;
        if (HasAttack)
        {
            attackBurst.Play(true);
            Tweener t = TweenHelper.blc(EffectCategory.ChannelKind.General, attackLine.transform, Vector3.zero,
                0.3f);
            t.From();
        }

        if (HasHeal)
        {
            healBurst.Play(true);
            Tweener tReal2 = TweenHelper.blc(EffectCategory.ChannelKind.General, healLine.transform, Vector3.zero,
                0.3f);
            tReal2.From();
        }
    }

    public override void OnActivate()
    {
        body.velocity *= 0.925f;
        if (HasAttack) TryAttack();
        if (HasHeal) TryHeal();
    }

    public override void OnRelease()
    {
        Finish();
    }

    public override ISerializable CaptureState()
    {
        return new TowerSnapshot
        {
            Position = transform.position,
            Velocity = body.velocity
        };
    }

    public override void RestoreState(ISerializable information)
    {
        TowerSnapshot data = (TowerSnapshot) information;
        transform.position = data.Position;
        body.velocity = data.Velocity;
    }

    public override void ApplyResult(ISerializable p)
    {
        ScoreData data = (ScoreData) p;
        ScoreTier e = data.ul;
        switch (e)
        {
            case ScoreTier.Attack:
                Character p1 = MatchManager.GetFight(data.vy);
                attackEffect.bse = transform;
                attackEffect.bsf = p1.GetVisuals().bodyRenderer.transform;
                attackEffect.ckt(0.6f);
                AudioController.Play("a_space_live");
                break;

            case ScoreTier.Heal:
                Character p2 = MatchManager.GetFight(data.vy);
                healEffect.bse = transform;
                healEffect.bsf = p2.GetVisuals().bodyRenderer.transform;
                healEffect.ckt(0.6f);
                AudioController.Play("a_space_live");
                break;
            default:
                throw new ArgumentOutOfRangeException();
            case ScoreTier._End:
                break;
        }
    }

    public override bool IsFinished()
    {
        remainingTicks--;
        return remainingTicks == 0;
    }

    private void OnDrawGizmos()
    {
        Gizmos.DrawWireSphere(transform.position, Radius);
    }

    private void DestroySelf()
    {
        Destroy(gameObject);
    }

    public struct TowerVelocity : ISerializable
    {
        public Vector2 Velocity;

        public void Read(pl buffer)
        {
            Velocity = pn.edg(buffer);
        }

        public void Write(pl buffer)
        {
            pn.edf(buffer, Velocity);
        }

        public int GetSize()
        {
            return fv.bgw();
        }
    }

    public struct TowerSnapshot : ISerializable
    {
        public Vector2 Position;
        public Vector2 Velocity;

        public void Read(pl buffer)
        {
            Position = pn.edp(buffer);
            Velocity = pn.edg(buffer);
        }

        public void Write(pl buffer)
        {
            pn.edo(buffer, Position);
            pn.edf(buffer, Velocity);
        }

        public int GetSize()
        {
            return fv.bhf() + fv.bgw();
        }
    }
}

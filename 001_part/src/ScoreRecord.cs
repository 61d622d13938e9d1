/*
 * A deployable tower that drifts to a stop and, for Lifetime ticks, can attack the owner's
 * opponent and heal the owner while each is within Radius, paced by a cooldown. OnActivate damps
 * velocity and runs TryAttack and TryHeal each tick. Each action applies the hit directly and
 * sends a ScoreData event, which ApplyResult turns into a beam and sound aimed at the character
 * with that id. IsFinished counts remainingTicks down, and OnRelease calls Finish, which fades the
 * visuals and destroys the object one second later.
 */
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

    /// <summary>
    /// With Lifetime 360, IsFinished returns true on its 360th call.
    /// </summary>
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
        Character opponent = owner.Opponent;
        // A dead opponent returns before the timer changes, so the cooldown pauses.
        if (opponent.IsDead()) return;
        bool nearEnough = Vector2.Distance(opponent.GetVisuals().bodyRenderer.bounds.center, transform.position) <= Radius;
        // Both operands are evaluated, so the timer keeps falling below zero while out of range,
        // and the first tick back in range attacks at once. In range, attacks land 61 ticks apart:
        // 60 decrements bring the timer to 0, and the next tick fires.
        if (attackTimer <= 0 & nearEnough)
        {
            attackTimer = AttackCooldown;
            ScoreData attackEvent = new ScoreData
            {
                Kind = ScoreTier.Attack,
                SourceId = opponent.GetId()
            };
            SendEvent(attackEvent);
            opponent.ApplyHit(HurtType.SilentHurt, AttackDamage, opponent.GetVisuals().bodyRenderer.transform.position, Vector2.up);
        }
        else
        {
            attackTimer--;
        }
    }

    private void TryHeal()
    {
        Character target = owner;
        // Same pacing as TryAttack, but on the owner with its own timer; the heal carries no
        // position or normal.
        if (target.IsDead()) return;
        bool isCloser = Vector2.Distance(target.GetVisuals().bodyRenderer.bounds.center, transform.position) <= Radius;
        if (healTimer <= 0 & isCloser)
        {
            healTimer = AttackCooldown;
            ScoreData healEvent = new ScoreData
            {
                Kind = ScoreTier.Heal,
                SourceId = target.GetId()
            };
            SendEvent(healEvent);
            target.ApplyHit(HurtType.Heal, HealAmount, Vector2.zero,
                Vector2.zero);
        }
        else
        {
            healTimer--;
        }
    }

    /// <summary>
    /// Charge particles stop, a final burst plays, and each line fades its _Alpha to 0 over 0.5
    /// seconds before the delayed destroy.
    /// </summary>
    private void Finish()
    {
        if (HasAttack)
        {
            attackCharge.Stop(true);
            attackBurst.Play(true);
            TweenHelper.MaterialFloat(EffectCategory.ChannelKind.General, attackLine.material, "_Alpha", 0, 0.5f);
        }

        if (HasHeal)
        {
            healCharge.Stop(true);
            healBurst.Play(true);
            TweenHelper.MaterialFloat(EffectCategory.ChannelKind.General, healLine.material, "_Alpha", 0, 0.5f);
        }

        animatedPart.gameObject.SetActive(false);
        TweenHelper.DelayedCall(EffectCategory.ChannelKind.General, 1, DestroySelf);
    }

    protected override void OnInitialize()
    {
        TowerVelocity data = (TowerVelocity) GetInitState();
        body.velocity = data.Velocity;
        remainingTicks = Lifetime;
        if (HasAttack)
        {
            attackBurst.Play(true);
            // From() makes the line grow from zero to its authored scale over 0.3 seconds.
            Tweener attackLineTween = TweenHelper.Scale(EffectCategory.ChannelKind.General, attackLine.transform, Vector3.zero,
                0.3f);
            attackLineTween.From();
        }

        if (HasHeal)
        {
            healBurst.Play(true);
            Tweener healLineTween = TweenHelper.Scale(EffectCategory.ChannelKind.General, healLine.transform, Vector3.zero,
                0.3f);
            healLineTween.From();
        }
    }

    public override void OnActivate()
    {
        // After 10 ticks, 0.925 to the tenth power leaves about 46% of the launch speed.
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

    public override void ApplyResult(ISerializable result)
    {
        ScoreData data = (ScoreData) result;
        ScoreTier tier = data.Kind;
        switch (tier)
        {
            case ScoreTier.Attack:
                // SourceId holds the target character's id; the beam runs from this tower to that
                // character's body.
                Character attackTarget = MatchManager.GetFight(data.SourceId);
                attackEffect.source = transform;
                attackEffect.target = attackTarget.GetVisuals().bodyRenderer.transform;
                attackEffect.Show(0.6f);
                AudioController.Play("a_space_live");
                break;

            case ScoreTier.Heal:
                Character healTarget = MatchManager.GetFight(data.SourceId);
                healEffect.source = transform;
                healEffect.target = healTarget.GetVisuals().bodyRenderer.transform;
                healEffect.Show(0.6f);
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

    /// <summary>
    /// Shows the shared attack and heal range in the editor.
    /// </summary>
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

        public void Read(StateStream buffer)
        {
            Velocity = ValueCodec.ReadVector2(buffer);
        }

        public void Write(StateStream buffer)
        {
            ValueCodec.WriteVector2(buffer, Velocity);
        }

        public int GetSize()
        {
            return SizeTable.Vector2Size();
        }
    }

    public struct TowerSnapshot : ISerializable
    {
        public Vector2 Position;
        public Vector2 Velocity;

        public void Read(StateStream buffer)
        {
            Position = ValueCodec.ReadPosition(buffer);
            Velocity = ValueCodec.ReadVector2(buffer);
        }

        public void Write(StateStream buffer)
        {
            ValueCodec.WritePosition(buffer, Position);
            ValueCodec.WriteVector2(buffer, Velocity);
        }

        public int GetSize()
        {
            return SizeTable.PositionSize() + SizeTable.Vector2Size();
        }
    }
}

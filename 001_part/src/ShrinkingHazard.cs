/*
 * A hazard that slowly homes on the owner's opponent for Lifetime ticks and hurts non-teammate
 * characters staying inside its trigger. Update grows the visual from zero to full size, and
 * OnActivate steps the hazard toward a point half a unit above the opponent. OnRelease hides the
 * hitbox and fades the particles and material before destroying the object.
 */
using System;
using UnityEngine;

public class ShrinkingHazard : SyncedEntity
{
    public Transform AnimatedPart;
    public ParticleSystem Particles;

    [NonSerialized]
    public int Lifetime = 600;

    private ParticleSystemRenderer particleSystemRenderer;
    private Material material;

    private static readonly int AlphaId = Shader.PropertyToID("_Alpha");

    public Collider2D hitbox;
    public FadeableEffect fader;

    private int remainingTicks;
    private const int ContactDamage = 6;
    private const float StepDistance = 0.006666667f;

    private void Awake()
    {
        particleSystemRenderer = Particles.GetComponent<ParticleSystemRenderer>();
        // The material is cloned so the fade changes only this instance; OnDestroy frees the
        // clone.
        material = Instantiate(particleSystemRenderer.material);
        particleSystemRenderer.material = material;
        particleSystemRenderer.trailMaterial = material;
    }

    private void Start()
    {
    }

    private void OnDestroy()
    {
        Destroy(material);
    }

    private float scale = 0f;

    private void Update()
    {
        // Grows at 4 per second, so full size takes 0.25 seconds.
        scale = Mathf.MoveTowards(scale, 1f, EffectCategory.GetDeltaTime() * 4.0f);
        AnimatedPart.localScale = Vector3.one * scale;
    }


    protected override void OnInitialize()
    {
        scale = 0f;

        remainingTicks = Lifetime;
    }

    public override void OnActivate()
    {
        Vector2 targetPosition = (Vector2) owner.Opponent.AttachedTransform().position + Vector2.up * 0.5f;
        // 0.006666667 units per tick is 150 ticks per unit, so the 600-tick Lifetime covers at
        // most 4 units.
        Vector2 nextPosition = Vector2.MoveTowards(transform.position, targetPosition, StepDistance);
        transform.position = nextPosition;
    }

    public override void OnRelease()
    {
        hitbox.gameObject.SetActive(false);
        Particles.Stop(true);
        fader.FadeAlpha(EffectCategory.ChannelKind.General, 0f, 0.5f, 0f, null);
        // The alpha tween and the delayed Destroy both last 0.5 seconds, so the object is removed
        // only after the fade.
        TweenHelper.To(EffectCategory.ChannelKind.General, 1f, 0f, 0.5f, delegate(Single output)
        {
            UpdateMaterialColor(material, output);
        });
        TweenHelper.DelayedCall(EffectCategory.ChannelKind.General, 0.5f, delegate
        {
            Destroy(gameObject);
        });
    }

    private void UpdateMaterialColor(Material material, float alpha)
    {
        // Changes only the alpha channel of the colour stored under the _Alpha property.
        Color color = material.GetColor(AlphaId);
        color.a = alpha;
        material.SetColor(AlphaId, color);
    }

    public override ISerializable CaptureState()
    {
        return new HazardSnapshot
        {
            Position = transform.position
        };
    }

    public override void RestoreState(ISerializable information)
    {
        HazardSnapshot data = (HazardSnapshot) information;
        transform.position = data.Position;
    }

    public override bool IsFinished()
    {
        remainingTicks--;
        if (remainingTicks == 0)
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// Each call while a collider overlaps deals ContactDamage 6 to an eligible character.
    /// </summary>
    private void OnTriggerStay2D(Collider2D otherCollider)
    {
        Collider2D col = otherCollider;
        int layer = col.gameObject.layer;
        Hit(layer, col);
    }

    private void Hit(Int32 otherLayer, Collider2D col)
    {
        if (otherLayer != (int) PhysicsLayer.GetChangeAndBuff)
        {
            return;
        }

        IMover target = col.attachedRigidbody.GetComponent<IMover>();
        Character fighter = target as Character;
        // Non-Character movers and anyone on the owner's team are skipped.
        if (fighter != null && fighter.GetTeam() != owner.GetTeam())
        {
            int damage = ContactDamage;
            target.ApplyHit(HurtType.ContinuousHurt, damage, target.GetPosition(), Vector2.up);
        }
    }

    public struct HazardSnapshot : ISerializable
    {
        public Vector2 Position;

        public void Read(StateStream buffer)
        {
            Position = ValueCodec.ReadPosition(buffer);
        }

        public void Write(StateStream buffer)
        {
            ValueCodec.WritePosition(buffer, Position);
        }

        public int GetSize()
        {
            return SizeTable.PositionSize();
        }
    }
}

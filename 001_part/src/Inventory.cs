/*
 * Spawns a loose copy of one of the owner's parts (hat, head or torso), launches it with a
 * velocity chosen per part, and lets physics carry it. OnInitialize picks the part from
 * ItemSlotData, and AttachPart clones it under this object. OnActivate samples position so
 * collisions know the incoming speed, and OnCollisionEnter2D bounces the part off ground, weapon,
 * character and prop layers. Speed is capped at 15 whenever OnActivate or IsFinished runs.
 * IsFinished always returns false, so the entity never ends itself.
 */
using UnityEngine;

public partial class Inventory : SyncedEntity
{
    public GameObject FacingIndicator;
    public Transform CameraTarget;
    private Rigidbody2D body;
    private MovementProperty movement;
    /// <summary>
    /// Filled by AttachPart from the clone, inactive renderers included; it stays null until then.
    /// </summary>
    private Renderer[] sprites;
    private Collider2D hurtCollider;

    public Renderer[] Sprites()
    {
        return sprites;
    }

    private void Awake()
    {
        body = GetComponent<Rigidbody2D>();
        movement = new MovementProperty();
    }

    protected override void OnInitialize()
    {
        ItemSlotData slotData = (ItemSlotData) GetInitState();
        switch (slotData.Slot)
        {
            case BodyPart.Hat:
                AttachPart(owner.HatPart.gameObject);
                body.velocity = Vector2.up * 10;
                break;

            case BodyPart.Head:
                owner.GetVisuals().headRenderer.gameObject.SetActive(true);
                AttachPart(owner.HeadPart.gameObject);
                SetFacing(false);
                owner.SetHeadFocus(CameraTarget, sprites);
                // The head flies up and away from the facing side: facing right gives (-6, 6),
                // facing left gives (6, 6). The torso goes 8 units per second toward the facing
                // side.
                body.velocity = Vector2.up * 6 + 6 * (owner.IsFacingRight() ? -1 : 1) * Vector2.right;
                break;
            case BodyPart.Body:
                AttachPart(owner.TorsoPart.gameObject);
                SetFacing(true);
                body.velocity = 8 * (owner.IsFacingRight() ? 1 : -1) * Vector2.right;
                break;
            // Any other slot attaches nothing, which leaves sprites and hurtCollider unset.
            default:
                Debug.LogError("");
                break;
        }
    }

    public override void OnActivate()
    {
        movement.Sample((Vector2) transform.position);
        ClampSpeed();
    }

    public override bool IsFinished()
    {
        ClampSpeed();
        return false;
    }

    /// <summary>
    /// ClampMagnitude keeps the direction and caps the length at 15, so (12, 12), of length about
    /// 16.97, becomes about (10.61, 10.61).
    /// </summary>
    private void ClampSpeed()
    {
        body.velocity = Vector2.ClampMagnitude(body.velocity, 15);
    }
    public override void OnRelease()
    {
        Destroy(gameObject);
    }

    public override ISerializable CaptureState()
    {
        return new RagdollSnapshot
        {
            Position = transform.position,
            Velocity = body.velocity
        };
    }

    public override void RestoreState(ISerializable information)
    {
        RagdollSnapshot data = (RagdollSnapshot) information;
        transform.position = data.Position;
        body.velocity = data.Velocity;
    }

    /// <summary>
    /// The entity moves to the part's world pose first, so the clone, reset to zero local offset,
    /// identity rotation and unit scale, appears exactly where the original was. The part's root
    /// must carry a Collider2D, because that collider is enabled and kept as hurtCollider.
    /// </summary>
    private void AttachPart(GameObject part)
    {
        transform.position = part.transform.position;
        transform.rotation = part.transform.rotation;
        GameObject copy = Instantiate(part);
        Transform copyTransform = copy.transform;
        copyTransform.parent = this.transform;
        copyTransform.localPosition = Vector2.zero;
        copyTransform.localRotation = Quaternion.identity;
        copyTransform.localScale = Vector3.one;
        copy.layer = gameObject.layer;
        Collider2D collider = copy.GetComponent<Collider2D>();
        collider.enabled = true;
        hurtCollider = collider;
        // Searched across the whole hierarchy, which now includes the clone. With autoReset off,
        // the grey tint stays on the part.
        FadeableEffect effect = GetComponentInChildren<FadeableEffect>();
        if (effect)
        {
            effect.autoReset = false;
            effect.SetTint(new Color(0.6f, 0.6f, 0.6f, 0.9f));
        }

        BuffController light = GetComponentInChildren<BuffController>();
        if (light)
        {
            light.SetLight(BuffController.LightMode.Bland, -1f);
        }

        Inventory self = this;
        Renderer[] renderers = GetComponentsInChildren<SpriteRenderer>(true);
        self.sprites = renderers;
    }

    public void SetFacing(bool state)
    {
        // Always shows the indicator. True tilts it to -90 degrees about X, false to 90.
        FacingIndicator.SetActive(true);
        Vector3 euler = FacingIndicator.transform.eulerAngles;
        euler.x = state ? -90 : 90;
        FacingIndicator.transform.eulerAngles = euler;
    }

    private void OnCollisionEnter2D(Collision2D collision)
    {
        GameObject other = collision.collider.gameObject;
        if (!(other.layer == (int) PhysicsLayer.Ground ||
              other.layer == (int) PhysicsLayer.WeaponHeadCollider ||
              other.layer == (int) PhysicsLayer.WeaponGripCollider || other.layer == (int) PhysicsLayer.GetChangeAndBuff
              || other.layer == (int) PhysicsLayer.Prop0 || other.layer == (int) PhysicsLayer.Prop1))
        {
            return;
        }

        Vector2 position;
        Vector2 normal;
        if (collision.GetContacts(contactPoints)>0)
        {
            position = contactPoints[0].point;
            normal = contactPoints[0].normal;
        }
        else
        {
            return;
        }

        float speed = movement.speed;
        // At speed 2 or below, physics resolves the contact alone. Above that, the incoming
        // direction is bent a third of the way toward the surface, mirrored about the normal and
        // given 80% of the speed. A head-on hit at 10 comes back out along the normal at 8.
        if (speed > 2)
        {
            Vector3 newVelocity = Vector2.Reflect(
                Vector2.Lerp(movement.CurrVel.normalized, -normal, 0.33333f),
                normal) * speed * 0.8f;
            body.velocity = newVelocity;
            EffectPool.Spawn("FX_BeadShootHit", position, Quaternion.LookRotation(normal));
        }
    }

    private readonly ContactPoint2D[] contactPoints = new ContactPoint2D[2];

    public struct RagdollSnapshot : ISerializable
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

/*
 * Runs one fighter's weapon. Awake caches child transforms and components by fixed hierarchy
 * names, Update toggles the sprite trail by owner speed, and the 2D collision callbacks deal
 * damage and record contacts. A contact is not played back at once: OnCollisionEnter2D records a
 * WeaponContact fight event through InputDispatcher, and that event kind is handled by
 * ActionRouter.WeaponContact, which calls ApplyWeaponHit for the impact effect and sound. The
 * context-menu methods are editor helpers that rebuild parts of the weapon's child hierarchy.
 */
using UnityEngine;


public class WeaponController : MonoBehaviour
{
    public Character owner;
    public Transform HeadSocket => headSocket;
    private Transform headSocket;
    public Rigidbody2D Body() => rigidbody2D;
    private Rigidbody2D rigidbody2D;
    public HingeJoint2D Hinge => hingeJoint2D;
    private HingeJoint2D hingeJoint2D;
    private Transform root;
    private Vector3 rootScale;
    private Transform colliderRoot;
    private Vector3 colliderRootScale;
    /// <summary>
    /// Damage applied to a target on every physics step that the weapon head stays in contact with
    /// it.
    /// </summary>
    public const int MaxContinuousHurt = 10;
    /// <summary>
    /// When the owner's speed is above this, the weapon trail is on.
    /// </summary>
    public const float BigHurtThreshold = 10f;
    private HitEffect vfxContinuousCollision;
    private SpriteTrail.SpriteTrail weaponTrail;
    public Collider2D WeaponCollider => weaponCollider;
    private Collider2D weaponCollider;
    public SpriteRenderer BodySprite() => bodySprite;
    private SpriteRenderer bodySprite;
    public FadeableEffect ColorTint() => colorTint;
    private FadeableEffect colorTint;
    private SpriteRenderer hiltRenderer;
    public Collider2D GripCollider => gripCollider;
    private Collider2D gripCollider;
    public Collider2D[] Colliders() => colliders;
    private Collider2D[] colliders;
    public Animator Animator => anim;
    private Animator anim;
    
    public Vector2 ForwardPoint
    {
        get
        {
            var tsf = transform;
            // A point 2.5 units along the weapon's right axis from its pivot; the conversion to
            // Vector2 drops z.
            return tsf.position + (tsf.right * 2.5f);
        }
    }


    /// <summary>
    /// The lookups assume the prefab has Root, ColliderRoot, ColliderRoot/Weapon,
    /// ColliderRoot/HandCollider, Root/Weapon/Mesh and Root/Weapon/Hilt; if one of them is missing,
    /// Awake throws. The Root and ColliderRoot scales are cached here for SetFacing.
    /// </summary>
    private void Awake()
    {
        rigidbody2D = GetComponent<Rigidbody2D>();
        hingeJoint2D = GetComponent<HingeJoint2D>();
        anim = GetComponent<Animator>();
        root = transform.Find("Root");
        colliderRoot = transform.Find("ColliderRoot");
        rootScale = root.localScale;
        colliderRootScale = colliderRoot.localScale;
        weaponCollider = colliderRoot.Find("Weapon").GetComponent<Collider2D>();
        gripCollider = colliderRoot.Find("HandCollider").GetComponent<Collider2D>();
        bodySprite = root.Find("Weapon/Mesh").GetComponent<SpriteRenderer>();
        colorTint = bodySprite.GetComponent<FadeableEffect>();
        hiltRenderer = root.Find("Weapon/Hilt").GetComponent<SpriteRenderer>(); 
        weaponTrail = root.GetComponentInChildren<SpriteTrail.SpriteTrail>();
        colliders = colliderRoot.GetComponentsInChildren<Collider2D>();
        headSocket = transform.Find("HeadSocket");
    }


    private void Start() { }


    private void Update()
    {
        if (owner && weaponTrail)
        {
            // The trail is started or stopped only on a change, so it is not restarted every frame
            // while the speed stays on one side of the threshold.
            if (owner.Movement.speed > BigHurtThreshold)
            {
                if (weaponTrail.OnEmit == false)
                {
                    weaponTrail.StartEmit();
                }
            }
            else
            {
                if (weaponTrail.OnEmit)
                {
                    weaponTrail.StopEmit();
                }
            }
        }
    }


    private void OnCollisionEnter2D(Collision2D collision)
    {
        // Fills the reused two-slot buffer, and only the first contact is used. A weapon that has
        // no owner, whose owner is dead, or that is being thrown ignores the collision.
        var count = collision.GetContacts(this.contacts);
        if (!owner || owner.IsDead() || owner.isWeaponThrowing || count == 0)
        {
            return;
        }

        var contactPoint = this.contacts[0].point;
        var normal = this.contacts[0].normal.normalized;
        // In Collision2D, otherCollider is this weapon's own collider and collider is the one it
        // hit.
        var ownLayer = collision.otherCollider.gameObject.layer;
        var hitLayer = collision.collider.gameObject.layer;

        // Only a head hit on that layer with a crossing speed above 10 deals big-hurt damage, adds
        // a spark of one fifth of the damage, spawns the attached hit effect and raises predicted
        // energy by one.
        if (ownLayer == (int)PhysicsLayer.WeaponHeadCollider && hitLayer == (int)PhysicsLayer.GetChangeAndBuff)
        {
            // Requires the hit rigidbody to carry an IMover component.
            var target = collision.rigidbody.GetComponent<IMover>();
            var crossSpeed = Character.GetCrossingSpeed(owner.Movement.CurrVel, target.Velocity());
            if (crossSpeed > 10f)
            {
                var harm = Character.GetHarm(crossSpeed);
                target.ApplyHit(HurtType.WeaponBigHurt, harm, contactPoint, normal);
                owner.AddContinuousSpark(harm / 5);
                SpawnHitEffect();
                owner.PendingEnergy.predictedEnergy++;
            }
        }

        // Any contact while the owner moves at speed 1 or more is recorded, including contacts
        // that dealt no damage; the effect and sound come later when the event is handled.
        if (owner.Movement.speed >= 1f)
        {
            var weaponContactInfo = default(WeaponContactInfo);
            weaponContactInfo.myLayer = collision.otherCollider.gameObject.layer;
            weaponContactInfo.otherLayer = collision.collider.gameObject.layer;
            weaponContactInfo.WeaponContactPoint = contactPoint;
            weaponContactInfo.Normal = normal;
            InputDispatcher.RecordFightEvent(owner, FightEventType.WeaponContact, weaponContactInfo);
        }
    }


    private void OnCollisionStay2D(Collision2D collision)
    {
        var count = collision.GetContacts(this.contacts);
        if (!owner || owner.IsDead() || owner.isWeaponThrowing || count == 0)
        {
            return;
        }

        var contactPoint = this.contacts[0].point;
        var normal = this.contacts[0].normal;
        var ownLayer = collision.otherCollider.gameObject.layer;
        var hitLayer = collision.collider.gameObject.layer;
        if (ownLayer == (int)PhysicsLayer.WeaponHeadCollider && hitLayer == (int)PhysicsLayer.GetChangeAndBuff)
        {
            var target = collision.rigidbody.GetComponent<IMover>();
            // While the owner is about to throw, teammates are skipped so they take no continuous
            // damage.
            if (owner.IsGoingToThrow && owner.GetTeam() == target.GetTeam())
            {
                return;
            }

            // Applied on every physics step of contact, so damage grows with how long the contact
            // lasts.
            target.ApplyHit(HurtType.ContinuousHurt, WeaponController.MaxContinuousHurt, contactPoint, normal);
        }
    }


    public void SpawnHitEffect()
    {
        // Stopping the previous effect first keeps at most one attached hit effect per weapon.
        StopHitEffect();
        vfxContinuousCollision = EffectPool.SpawnAttached(StringDecoder.HitEffectPath(""), weaponCollider.bounds.center, weaponCollider.transform.rotation, transform);
    }
    
    
    public void StopHitEffect()
    {
        if (vfxContinuousCollision)
        {
            vfxContinuousCollision.Particles.Stop(true);
            vfxContinuousCollision = null;
        }
    }


    public float GetHeadDistance()
    {
        return (headSocket.position - transform.position).magnitude;
    }


    public bool IsHeadBlocked()
    {
        // Layer mask 1 limits the cast to layer 0; the debug line stays visible for three seconds
        // in the scene view.
        var hits = Physics2D.LinecastAll(transform.position, (Vector2)headSocket.position, 1);
        Debug.DrawLine(transform.position, headSocket.position, Color.yellow, 3f);

        foreach (var hit in hits)
        {
            // Any hit collider with the matching name counts as a block, in whatever order the
            // hits come back.
            if (hit.collider.name == StringDecoder.HeadBlockerName(""))
            {
                return true;
            }
        }
        return false;
    }


    /// <summary>
    /// Flips the y scale of both the visual and the collider roots, starting from the scales cached
    /// in Awake, so repeated calls never compound and colliders stay aligned with sprites.
    /// </summary>
    public void SetFacing(bool faceRight)
    {
        root.localScale = new Vector3(rootScale.x, rootScale.y * (faceRight ? 1 : -1), rootScale.z);
        colliderRoot.localScale = new Vector3(colliderRootScale.x, colliderRootScale.y * (faceRight ? 1 : -1), colliderRootScale.z);
    }


    public void SetTint(bool white)
    {
        // Only the hilt is tinted.
        Color color = white ? FightSettings.Instance.FightWhiteWeaponColor : FightSettings.Instance.FightBlackWeaponColor;
        hiltRenderer.GetComponent<FadeableEffect>().SetTint(color);
    }


    public void Refresh()
    {
    }


    [ContextMenu("Apply HeadSocket")]
    void ApplyHeadSocket()
    {
        // Editor helper: points headSocket at Root/Weapon/Anchor and moves it 0.2 units along the
        // weapon's right axis from the blade collider's bounds centre.
        headSocket = transform.Find("Root/Weapon/Anchor");
        root = transform.Find("Root");
        weaponCollider = transform.Find("ColliderRoot/Weapon").GetComponent<Collider2D>();
        headSocket.position = weaponCollider.bounds.center + transform.right * 0.2f;
    }


    [ContextMenu("Apply Collider")]
    void ApplyCollider()
    {
        // Editor helper that moves colliders off the visual hierarchy. It always adds a new
        // ColliderRoot matching Root's local transform. For the blade and the hand, it copies the
        // collider shape onto a new child and destroys the source with DestroyImmediate. Each copy
        // runs only if its target child is missing, and it needs the source collider to exist.
        root = transform.Find("Root");
        colliderRoot = new GameObject("ColliderRoot").transform;
        colliderRoot.parent = transform;
        colliderRoot.localPosition = root.localPosition;
        colliderRoot.localRotation = root.localRotation;
        colliderRoot.localScale = root.localScale;
        var srcWeapon = root.Find("Weapon/Mesh");
        if (!transform.Find("ColliderRoot/Weapon"))
        {
            var newTransf = new GameObject("Weapon").transform;
            newTransf.parent = colliderRoot;
            newTransf.localPosition = srcWeapon.localPosition;
            newTransf.localRotation = srcWeapon.localRotation;
            newTransf.localScale = srcWeapon.localScale;
            var newCol = newTransf.gameObject.AddComponent<PolygonCollider2D>();
            var src = srcWeapon.GetComponent<PolygonCollider2D>();
            newCol.points = src.points;
            DestroyImmediate(src);
        }

        var srcHand = root.Find("Weapon/Grip/Hand");
        if (!transform.Find("ColliderRoot/Hand"))
        {
            var newTransf = new GameObject("Hand").transform;
            newTransf.parent = colliderRoot;
            newTransf.localPosition = srcHand.localPosition;
            newTransf.localRotation = srcHand.localRotation;
            newTransf.localScale = srcHand.localScale;
            var newCol = newTransf.gameObject.AddComponent<CapsuleCollider2D>();
            var src = srcHand.GetComponent<CapsuleCollider2D>();
            newCol.direction = src.direction;
            newCol.offset = src.offset;
            newCol.size = src.size;
            DestroyImmediate(src);
        }
    }


    [ContextMenu("Create Grip Root")]
    void ApplyGripRoot()
    {
        // Editor helper: duplicates the Grip object and parents the copy under the original Grip.
        root = transform.Find("Root/");
        var grip = root.Find("Weapon/Grip");
        var gripRoot = Instantiate(grip.gameObject);
        gripRoot.name = StringDecoder.GripRootName("");
        gripRoot.transform.parent = grip;
    }
    
    
    public void ApplySortingLayerToChildren()
    {
        // Needs owner set; every ColorTinter below the weapon gets the owner's sorting layer.
        foreach (var tinter in GetComponentsInChildren<ColorTinter>())
        {
            tinter.SetSortingLayer(owner.GetVisuals().MySortingLayer);
        }
    }


    public void SetAnimatorFlag(bool value)
    {
        // The flag is written as a float parameter, 1 for true and 0 for false.
        anim.SetFloat(StringDecoder.AnimatorParameter(""), value ? 1 : 0);
    }
    
    
    public static void PlayImpactSound(int myLayer, int otherLayer, float impactSpeed)
    {
        // Volume is MathUtil.Remap of the impact speed from the branch's minimum up to 40, onto
        // 0.5 to 1. The head sounds against ground from speed 4, against another head or a grip
        // from speed 2, and not at all against other layers. The grip sounds against any layer
        // from speed 3.5.
        if (myLayer == (int)PhysicsLayer.WeaponHeadCollider)
        {
            if (otherLayer == (int)PhysicsLayer.Ground)
            {
                if (impactSpeed >= 4f)
                {
                    var volume = MathUtil.Remap(impactSpeed, 4f, 40f, 0.5f, 1f);
                    AudioController.PlayOnVoice(StringDecoder.ImpactSoundName(""), volume, 0f, 0f);
                }
            }
            else if (otherLayer == (int)PhysicsLayer.WeaponHeadCollider)
            {
                if (impactSpeed >= 2f)
                {
                    var volume = MathUtil.Remap(impactSpeed, 2f, 40f, 0.5f, 1f);
                    AudioController.PlayOnVoice(StringDecoder.ImpactSoundName(""), volume, 0f, 0f);
                }
            }
            else if (otherLayer == (int)PhysicsLayer.WeaponGripCollider && impactSpeed >= 2f)
            {
                var volume = MathUtil.Remap(impactSpeed, 2f, 40f, 0.5f, 1f);
                AudioController.PlayOnVoice(StringDecoder.ImpactSoundName(""), volume, 0f, 0f);
            }
        }
        else if (myLayer == (int)PhysicsLayer.WeaponGripCollider && impactSpeed >= 3.5f)
        {
            var volume = MathUtil.Remap(impactSpeed, 3.5f, 40f, 0.5f, 1f);
            AudioController.PlayOnVoice(StringDecoder.ImpactSoundName(""), volume, 0f, 0f);
        }
    }
    
    
    public static void PlayImpactEffect(int myLayer, int otherLayer, float impactSpeed, Vector2 contactPoint, Vector2 normal)
    {
        // Spawns one impact effect at the contact point, facing along the normal, for a head or
        // grip hit at speed 1 or more; other layers and slower hits spawn nothing.
        if (myLayer == (int)PhysicsLayer.WeaponHeadCollider)
        {
            if (impactSpeed >= BigHurtThreshold)
            {
                EffectPool.Spawn(StringDecoder.ImpactEffectName(""), contactPoint, Quaternion.LookRotation(normal));
            }
            else if (impactSpeed >= 1f)
            {
                EffectPool.Spawn(StringDecoder.ImpactEffectName(""), contactPoint, Quaternion.LookRotation(normal));
            }
        }
        else if (myLayer == (int)PhysicsLayer.WeaponGripCollider && impactSpeed >= 1f)
        {
            EffectPool.Spawn(StringDecoder.ImpactEffectName(""), contactPoint, Quaternion.LookRotation(normal));
        }
    }


    public void ApplyWeaponHit(int myLayer, int otherLayer, Vector3 contactPoint, Vector2 normal)
    {
        // Uses the owner's current speed at the time the recorded contact is handled, not the
        // speed at the moment of collision.
        var movement = owner.Movement;
        PlayImpactEffect(myLayer, otherLayer, movement.speed, contactPoint, normal);
        PlayImpactSound(myLayer, otherLayer, movement.speed);
    }
    
    
    /// <summary>
    /// Reused by both collision callbacks so GetContacts writes into it without allocating; its two
    /// slots cap how many contacts are read.
    /// </summary>
    private readonly ContactPoint2D[] contacts = new ContactPoint2D[2];
}

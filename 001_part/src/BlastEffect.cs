/*
 * Plays a charge-then-burst blast around a point. While it charges it can pull nearby rigidbodies
 * in, and at the end it knocks them away. Detonate stores the owner and whether to explode, then
 * starts DetonateRoutine. The routine pulls every frame until the wait has passed on
 * EffectCategory's clock, applies the knockback, swaps the particle systems and destroys the
 * object two seconds later. ApplyBlastKnockback gives a similar knockback with shorter statuses
 * around a given character, with no effect object. In both paths the knockback points diagonally
 * upward and away from the centre along x.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BlastEffect : MonoBehaviour
{
    public ParticleSystem chargeParticles;
    public ParticleSystem burstParticles;
    private Character owner;

    private static readonly float EXPLOSION_MIN_FORCE = 5f;
    private static readonly float EXPLOSION_FORCE = 15f;
    private static readonly float EXPLOSION_RANGE = 5f;

    /// <summary>
    /// Editor context-menu entry: a five-second charge with no owner and the explosion enabled.
    /// </summary>
    [ContextMenu("Do")]
    void TestDetonate()
    {
        Detonate(5, null, true);
    }

    public void Detonate(float waitSeconds, Character owner, bool shouldExplode)
    {
        // Parenting to the owner makes the effect follow it while it charges. With no owner the
        // effect stays where it is.
        if (owner)
        {
            transform.parent = owner.transform;
        }

        this.owner = owner;
        this.allowExplosion = shouldExplode;

        StartCoroutine(DetonateRoutine(waitSeconds));
    }

    IEnumerator DetonateRoutine(float seconds)
    {
        chargeParticles.Play(true);

        float startTime = EffectCategory.GetTime();

        while (EffectCategory.GetTime() - startTime < seconds)
        {
            // On each frame of the charge, every attached rigidbody on the masked layers inside
            // pullRadius gets a force of pullForce toward the centre. When allowExplosion is false
            // there is no pull and no knockback, only the particles.
            if (allowExplosion)
            {
                foreach (Collider2D collider in Physics2D.OverlapCircleAll(transform.position, pullRadius, 279297))
                {
                    Vector2 offset = (transform.position - collider.transform.position);

                    if (collider.attachedRigidbody)
                        collider.attachedRigidbody.AddForce(offset.normalized * pullForce);
                }
            }

            yield return null;
        }

        if (allowExplosion)
        {
            foreach (Collider2D collider in Physics2D.OverlapCircleAll(transform.position, EXPLOSION_RANGE, 279297))
            {
                Vector2 offset = (collider.transform.position - transform.position);
                float distance = offset.magnitude;

                // Only the horizontal side of the real offset is kept: (sign(x), 1) normalised is
                // a 45-degree push up and away. Mathf.Sign returns 1 for 0, so a collider exactly
                // above or below the centre is pushed to the right.
                offset.y = 1;
                offset.x = Mathf.Sign(offset.x);

                Vector3 dir = offset.normalized;
                // Distance 0 is passed against EXPLOSION_FORCE (15) and EXPLOSION_RANGE (5)
                // against EXPLOSION_MIN_FORCE (5). With a linear remap, a collider 2.5 away would
                // get 10.
                float expForce = MathUtil.Remap(distance, 0, EXPLOSION_RANGE, EXPLOSION_FORCE, EXPLOSION_MIN_FORCE);
                Rigidbody2D collidedRigidbody = collider.attachedRigidbody;

                if (collidedRigidbody)
                {
                    // The Character is looked up on the rigidbody's object, so a character whose
                    // collider sits on a child object still counts.
                    Character collidedCharacter = collidedRigidbody.GetComponent<Character>();

                    //If the collided thing is a character
                    if (collidedCharacter)
                    {
                        //If the collided character is not the thing that expoded
                        if (owner != collidedCharacter)
                        {
                            // The owner is exempt. Other characters lose input for 0.5 s and get a
                            // 0.8 s hitback carrying the blast velocity.
                            collidedCharacter.ApplyStatus(HitType.IgnoreInput, 0.5f, null);
                            VelocityPushAction.KnockbackInfo hitback = new VelocityPushAction.KnockbackInfo { velocity = dir * expForce };
                            collidedCharacter.ApplyStatus(HitType.Hitback, 0.8f, hitback);
                        }
                    }
                    else if (collider.attachedRigidbody)
                    {
                        // Bodies that are not characters have their velocity overwritten rather
                        // than receiving an added force.
                        collider.attachedRigidbody.velocity = dir * expForce;
                    }
                }
            }
        }

        chargeParticles.Stop(true);
        burstParticles.Play(true);

        // The object is destroyed only after a 2 s wait on the General channel, which gives the
        // burst particles time to play.
        yield return EffectCategory.Wait(2f, EffectCategory.ChannelKind.General);
        Destroy(gameObject);
        yield break;
    }

    /// <summary>
    /// The explosion range is drawn in white and the pull radius in yellow; the colour is then set
    /// back to white.
    /// </summary>
    private void OnDrawGizmos()
    {

        Gizmos.DrawWireSphere(transform.position, EXPLOSION_RANGE);

        Gizmos.color = Color.yellow;
        Gizmos.DrawWireSphere(transform.position, pullRadius);
        Gizmos.color = Color.white;
    }

    /// <summary>
    /// This centres on the target and exempts it. It uses a different layer mask from the routine,
    /// and the statuses are shorter: 0.3 s of ignored input and a 0.5 s hitback.
    /// </summary>
    public static void ApplyBlastKnockback(Character target)
    {
        foreach (Collider2D collider in Physics2D.OverlapCircleAll(target.transform.position, EXPLOSION_RANGE, 312065))
        {
            Vector2 offset = (collider.transform.position - target.transform.position);
            float distance = offset.magnitude;

            offset.y = 1;
            offset.x = Mathf.Sign(offset.x);

            Vector3 dir = offset.normalized;
            float expForce = MathUtil.Remap(distance, 0, EXPLOSION_RANGE, EXPLOSION_FORCE, EXPLOSION_MIN_FORCE);
            Rigidbody2D collidedRigidbody = collider.attachedRigidbody;

            if (collidedRigidbody)
            {
                Character collidedCharacter = collidedRigidbody.GetComponent<Character>();

                if (collidedCharacter)
                {
                    if (target != collidedCharacter)
                    {
                        collidedCharacter.ApplyStatus(HitType.IgnoreInput, 0.3f, null);
                        VelocityPushAction.KnockbackInfo hitback = new VelocityPushAction.KnockbackInfo { velocity = dir * expForce };
                        collidedCharacter.ApplyStatus(HitType.Hitback, 0.5f, hitback);
                    }
                }
                else
                {
                    collider.attachedRigidbody.velocity = dir * expForce;
                }
            }
        }
    }

    private bool allowExplosion = true;
    /// <summary>
    /// Unity neither saves nor shows these fields, so their values come from these initialisers or
    /// from code that sets them before the charge.
    /// </summary>
    [System.NonSerialized] public float pullForce = 9f;
    [System.NonSerialized] public float pullRadius = 3f;
}

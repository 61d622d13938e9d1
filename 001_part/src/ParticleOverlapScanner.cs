/*
 * Reads the live particles of the attached ParticleSystem and turns each large, opaque enough
 * particle into a 2D circle. CollectOverlaps runs a Physics2D circle query for each circle and
 * gathers the colliders it finds. OnDrawGizmos draws the same circles. OverlapParticleArea is the
 * shared walk over particles, and each caller passes the action to run per circle. The list that
 * CollectOverlaps returns is reused: it is cleared on the next call. A collider touched by several
 * particles is added once per particle.
 */
using System.Collections.Generic;
using UnityEngine;
using System;

public class ParticleOverlapScanner : MonoBehaviour
{      
    /// <summary>
    /// The overlap radius is this fraction of the particle size, so a particle of size 2 gets a
    /// radius of 0.7.
    /// </summary>
    const float PARTICLE_SIZE_RATIO = 0.35f;

    readonly List<Collider2D> buffer = new List<Collider2D>();
    /// <summary>
    /// A single circle query records at most 10 colliders.
    /// </summary>
    readonly Collider2D[] overlapResults = new Collider2D[10];
    ParticleSystem ps;
    ParticleSystem.Particle[] particleBuffer;

    void Awake()
    {
        ps = GetComponent<ParticleSystem>();
        // GetParticles fills at most this many entries, so only the first 100 live particles are
        // scanned.
        particleBuffer = new ParticleSystem.Particle[100];
    }

    public List<Collider2D> CollectOverlaps()
    {
        // clear buffer since Overlap adds to buffer      
        buffer.Clear();
        OverlapParticleArea((position, radius) => OverlapCircle(position, radius));
        return buffer;
    }
    
    void OnDrawGizmos()
    {
        // Gizmos can be drawn in the editor before Awake runs, so the fields are set up here if
        // they are still empty.
        if (!ps) // quick error check
            ps = GetComponent<ParticleSystem>();
        if (particleBuffer == null)
            particleBuffer = new ParticleSystem.Particle[100];
        
        OverlapParticleArea((position, radius) =>
        {
            Gizmos.color = Color.yellow;
            Gizmos.DrawWireSphere(position, radius);
        });        
    }

    void OverlapParticleArea(Action<Vector2, float> overlapDelegate)
    {
        // circle overlapping
        int aliveParticles = ps.GetParticles(particleBuffer);
        for (int i = 0; i < aliveParticles; ++i)
        {
            ParticleSystem.Particle particle = particleBuffer[i];
            Vector2 particlePosition;
            float overlapRadius;
            if (GetParticleVariables(particle, out particlePosition, out overlapRadius))
            {
                overlapDelegate(particlePosition, overlapRadius);
            }
        }
    }
    
    bool GetParticleVariables(ParticleSystem.Particle particle, out Vector2 position, out float radius)
    {
        position = Vector2.zero;
        radius = 0f;

        float particleSize = particle.GetCurrentSize(ps);
        if (particleSize < 0.1f) // don't consider really small particles
            return false;

        if (particle.GetCurrentColor(ps).a < 0.5f) // don't consider transparent particles
            return false;

        radius = particleSize * PARTICLE_SIZE_RATIO;
        position = particle.position;

        // With local simulation, particle positions are relative to this object. Only its position
        // is added, not its rotation or scale.
        if (ps.main.simulationSpace == ParticleSystemSimulationSpace.Local)
        {
            position += (Vector2)transform.position;
        }

        return true;
    }
    
    void OverlapCircle(Vector2 pos, float radius)
    {
        int particleOverlaps = Physics2D.OverlapCircleNonAlloc(pos, radius, overlapResults, 256);
        // Entries past the returned count may still hold colliders from earlier queries, so
        // copying stops at that count.
        for (int i = 0; i < overlapResults.Length; i++)
        {
            if (i < particleOverlaps)
            {
                buffer.Add(overlapResults[i]);
            }
            else
            {
                return;
            }
        }
    }
}

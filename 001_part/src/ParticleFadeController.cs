/*
 * Drives a particle trail between a start marker and an end marker. Each marker fades in or out
 * together with its particles, and SetProgress scales the trail's emission. Awake caches the
 * markers' components and records each trail system's authored lifetime, speed and distance rate
 * as baselines. Start then turns both markers off instantly and sets the progress to 0.
 * SetProgress needs Awake to have run, and because it scales from the stored baselines, repeated
 * calls do not compound.
 */
using UnityEngine;

public class ParticleFadeController : MonoBehaviour
{
    public FadeableEffect glowTarget;
    public ParticleSystem particleRoot;
    private ParticleOverlapScanner rootScanner;
    private ParticleSystem[] particleSystems;
    private float[] startLifetimes;
    private float[] startSpeeds;
    private float[] rateOverDistances;
    public Collider2D startCollider;
    public Collider2D endCollider;
    public GameObject startObject;
    public GameObject endObject;
    private ParticleSystem startParticles;
    private FadeableEffect[] startEffects;
    private ParticleSystem endParticles;
    private FadeableEffect[] endEffects;

    public ParticleOverlapScanner GetRootScanner()
    {
        return rootScanner;
    }

    private void Awake()
    {
        startParticles = startObject.GetComponent<ParticleSystem>();
        startEffects = startObject.GetComponentsInChildren<FadeableEffect>();
        endParticles = endObject.GetComponent<ParticleSystem>();
        endEffects = endObject.GetComponentsInChildren<FadeableEffect>();

        rootScanner = particleRoot.GetComponent<ParticleOverlapScanner>();
        // GetComponentsInChildren includes the root's own ParticleSystem, and the three baseline
        // arrays are indexed in step with this array.
        particleSystems = particleRoot.GetComponentsInChildren<ParticleSystem>();
        startLifetimes = new float[particleSystems.Length];
        startSpeeds = new float[particleSystems.Length];
        rateOverDistances = new float[particleSystems.Length];

        for (int i = 0; i < particleSystems.Length; i++)
        {
            ParticleSystem particles = particleSystems[i];
            ParticleSystem.MainModule main = particles.main;
            // Reading .constant makes each baseline the curve's single constant value.
            startLifetimes[i] = main.startLifetime.constant;
            startSpeeds[i] = main.startSpeed.constant;
            ParticleSystem.EmissionModule emission = particles.emission;
            rateOverDistances[i] = emission.rateOverDistance.constant;
        }
    }

    private void Start()
    {
        ResetStates();
        SetProgress(0f);
    }

    private void ResetStates()
    {
        SetStartState(false, true);
        SetEndState(false, true);
    }

    public void SetStartState(bool isOn, bool immediate = false)
    {
        float alpha, duration;

        // On plays the particles, fades in over 0.1 s and sets the glow tint's alpha to 0.7. Off
        // stops the particles, fades out over 0.2 s and restores a full white tint. The glow tint
        // changes at once, even when the alpha is faded.
        if (isOn)
        {
            startParticles.Play(true);
            alpha = 1f;
            duration = 0.1f;
            glowTarget.SetTint(new Vector4(1f, 1f, 1f, 0.7f));
        }
        else
        {
            startParticles.Stop(true);
            alpha = 0f;
            duration = 0.2f;
            glowTarget.SetTint(Vector4.one);
        }

        foreach (FadeableEffect effect in startEffects)
        {
            // With immediate, the alpha is set at once. Otherwise it fades on the General channel
            // with no delay.
            if (immediate)
            {
                effect.SetAlpha(alpha);
            }
            else
            {
                effect.FadeAlpha(EffectCategory.ChannelKind.General, alpha, duration, 0f, null);
            }
        }
    }

    public void SetEndState(bool isOn, bool immediate = false)
    {
        float alpha, duration;

        if (isOn)
        {
            endParticles.Play(true);
            alpha = 1f;
            duration = 0.1f;
        }
        else
        {
            endParticles.Stop(true);
            alpha = 0f;
            duration = 0.2f;
        }

        foreach (FadeableEffect effect in endEffects)
        {
            if (immediate)
            {
                effect.SetAlpha(alpha);
            }
            else
            {
                effect.FadeAlpha(EffectCategory.ChannelKind.General, alpha, duration, 0f, null);
            }
        }
    }

    public void SetProgress(float progress)
    {
        for (int i = 0; i < particleSystems.Length; i++)
        {
            ParticleSystem particles = particleSystems[i];
            ParticleSystem.MainModule main = particles.main;
            ParticleSystem.EmissionModule emission = particles.emission;

            // MinMaxCurve is a struct, so it is copied, changed and assigned back. The module
            // setters write through to the particle system.
            ParticleSystem.MinMaxCurve lifetime = main.startLifetime;
            // Progress 0 gives zero lifetime and zero rate, so the trail emits nothing, and
            // progress 1 restores the baselines. With a linear remap, 0.5 turns a lifetime of 2
            // into 1.
            lifetime.constant = MathUtil.Remap(progress, 0f, 1f, 0f, startLifetimes[i]);
            main.startLifetime = lifetime;

            ParticleSystem.MinMaxCurve rate = emission.rateOverDistance;
            rate.constant = MathUtil.Remap(progress, 0f, 1f, 0f, rateOverDistances[i]);
            emission.rateOverDistance = rate;
        }
    }
}

/*
 * Starts or stops a set of effects together. It fades every FadeableEffect toward alpha 1 or 0,
 * with the same 0.4 and 0 arguments, and plays or stops every listed particle system, including
 * child systems.
 */
using UnityEngine;

public class EffectGroup : MonoBehaviour
{
    public ParticleSystem[] particleSystems;

    public void PlayAll()
    {
        foreach (FadeableEffect fadeEffect in this.fadeEffects)
        {
            fadeEffect.FadeAlpha(EffectCategory.ChannelKind.General, 1f, 0.4f, 0f, null);
        }
        foreach (ParticleSystem particleSystem in this.particleSystems)
        {
            particleSystem.Play(true);
        }
    }

    public void StopAll()
    {
        foreach (FadeableEffect fadeEffect in this.fadeEffects)
        {
            fadeEffect.FadeAlpha(EffectCategory.ChannelKind.General, 0f, 0.4f, 0f, null);
        }
        foreach (ParticleSystem particleSystem in this.particleSystems)
        {
            particleSystem.Stop(true);
        }
    }

    public FadeableEffect[] fadeEffects;
}

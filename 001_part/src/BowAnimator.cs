using UnityEngine;

/// <summary>
/// The bow's draw: how far the string is drawn (0..1) and the glow effects shown while the bow is
/// powered up.
/// </summary>
public class BowAnimator : MonoBehaviour
{
	public float drawProgress;

	public void SetEffectsActive(bool active)
	{
		foreach (ParticleSystem particles in base.GetComponentsInChildren<ParticleSystem>())
		{
			if (active)
			{
				particles.Play(true);
			}
			else
			{
				particles.Stop(true);
			}
		}
	}
}

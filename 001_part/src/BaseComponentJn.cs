using UnityEngine;

/// <summary>
/// Handle of a sound played by AudioController; removes its GameObject once the sound has
/// stopped.
/// </summary>
public class BaseComponentJn : MonoBehaviour
{
	public AudioSource source;

	public void Stop()
	{
		if (this.source)
		{
			this.source.Stop();
		}
		Object.Destroy(base.gameObject);
	}

	private void Update()
	{
		if (!this.source || !this.source.isPlaying)
		{
			Object.Destroy(base.gameObject);
		}
	}
}

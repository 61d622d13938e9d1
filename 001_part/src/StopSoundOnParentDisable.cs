using UnityEngine;

/// <summary>
/// Stops the looping sound on this object when its object (with its parent) is disabled.
/// </summary>
public class StopSoundOnParentDisable : MonoBehaviour
{
	private void OnDisable()
	{
		BaseComponentJn sound = base.GetComponent<BaseComponentJn>();
		if (sound)
		{
			sound.Stop();
		}
	}
}

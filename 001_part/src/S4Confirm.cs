using UnityEngine;

/// <summary>
/// The confirmed fighters' spawn points of the selection scene, one PointRig per side.
/// </summary>
public class S4Confirm : MonoBehaviour
{
	public PointRig leftPoints;

	public PointRig rightPoints;

	// isLeftSide is PlayerSelectPanel.IsLeftSide.
	public PointRig GetSpawnPoints(bool isLeftSide)
	{
		return isLeftSide ? this.leftPoints : this.rightPoints;
	}
}

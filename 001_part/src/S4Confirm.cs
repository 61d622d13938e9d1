using UnityEngine;

/// <summary>
/// The confirmed fighters' spawn points of the selection scene, one PointRig per side.
/// </summary>
public class S4Confirm : MonoBehaviour
{
	public PointRig leftPoints;

	public PointRig rightPoints;

	// isRightSide is PlayerSelectPanel.IsRightSide: true for the left (host) board.
	public PointRig S4_LoadConfirm(bool isRightSide)
	{
		return isRightSide ? this.leftPoints : this.rightPoints;
	}
}

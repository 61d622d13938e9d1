using UnityEngine;

public class PointRig : MonoBehaviour
{
	public Transform[] Points;

	public Transform Pivot1;

	public Transform Pivot2;

	public Transform Pivot3;

	public Transform Pivot4;

	public Transform Pivot5;

	public Transform Pivot6;

	public Transform Pivot7;
}

using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// While enabled, keeps the last positions of its object (the motion trail drawn behind a thrown
/// weapon).
/// </summary>
public class MotionTrail : MonoBehaviour
{
	public int length = 8;

	private readonly List<Vector3> points = new List<Vector3>();

	public List<Vector3> GetPoints()
	{
		return this.points;
	}

	private void OnDisable()
	{
		this.points.Clear();
	}

	private void LateUpdate()
	{
		this.points.Add(base.transform.position);
		while (this.points.Count > this.length)
		{
			this.points.RemoveAt(0);
		}
	}
}

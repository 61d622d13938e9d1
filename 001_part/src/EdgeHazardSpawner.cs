using System.Collections.Generic;
using UnityEngine;

// Lines the edges of its collider with spikes (SpikeController), and knocks down
// (hides) the spikes that lie near the given fighters.
public class EdgeHazardSpawner : MonoBehaviour
{
	// Distance between two spikes along an edge.
	public float spacing = 1f;

	public List<Transform> spikes = new List<Transform>();

	// Spawns spikes along the collider's edges; sides are {Up, Right, Down, Left}.
	public void SpawnAlongEdges(GameObject prefab, bool[] sides)
	{
		for (int i = 0; i < this.spikes.Count; i++)
		{
			Object.Destroy(this.spikes[i].gameObject);
		}
		this.spikes.Clear();
		Bounds bounds = base.GetComponent<Collider2D>().bounds;
		Vector2 min = bounds.min;
		Vector2 max = bounds.max;
		// Up, Right, Down, Left: start and end corner, and the spike's facing angle.
		Vector2[] starts = new Vector2[] { new Vector2(min.x, max.y), new Vector2(max.x, max.y), new Vector2(max.x, min.y), new Vector2(min.x, min.y) };
		Vector2[] ends = new Vector2[] { new Vector2(max.x, max.y), new Vector2(max.x, min.y), new Vector2(min.x, min.y), new Vector2(min.x, max.y) };
		float[] angles = new float[] { 0f, -90f, 180f, 90f };
		for (int side = 0; side < 4; side++)
		{
			if (!sides[side])
			{
				continue;
			}
			float length = Vector2.Distance(starts[side], ends[side]);
			int count = Mathf.Max(1, Mathf.FloorToInt(length / this.spacing));
			for (int i = 0; i < count; i++)
			{
				Vector2 position = Vector2.Lerp(starts[side], ends[side], (i + 0.5f) / count);
				GameObject spike = Object.Instantiate<GameObject>(prefab, position, Quaternion.Euler(0f, 0f, angles[side]));
				spike.transform.SetParent(base.transform, true);
				this.spikes.Add(spike.transform);
			}
		}
	}

	// Hides the spikes within the squared radius of any target and shows the others.
	public void HideSpikesNear(List<Character> targets, float sqrRadius)
	{
		for (int i = 0; i < this.spikes.Count; i++)
		{
			Transform spike = this.spikes[i];
			bool near = false;
			for (int j = 0; j < targets.Count; j++)
			{
				Vector2 offset = spike.position - targets[j].transform.position;
				if (offset.sqrMagnitude <= sqrRadius)
				{
					near = true;
					break;
				}
			}
			spike.gameObject.SetActive(!near);
		}
	}
}

using UnityEngine;

/// <summary>
/// Puts the renderer of its object into a fighter's sorting layer.
/// </summary>
public class ColorTinter : MonoBehaviour
{
	public void SetSortingLayer(string sortingLayer)
	{
		Renderer target = base.GetComponent<Renderer>();
		if (target)
		{
			target.sortingLayerName = sortingLayer;
		}
	}
}

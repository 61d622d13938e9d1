/*
 * Renders each target object to image files, one at a time, through ImageExportService, from the
 * "Do" context menu. ShowOnly leaves only the current target active. Each target is placed 5 units
 * forward with no rotation. Targets with a CharacterAnimator are exported twice, once per colour
 * variant 0 and 1, with different name suffixes; others are exported once. The last target stays
 * active afterwards.
 */
using UnityEngine;

public class SpriteExporter : MonoBehaviour
{
	[ContextMenu("Do")]
	private void ExportAll()
	{
		for (int i = 0; i < this.targets.Length; i++)
		{
			this.ShowOnly(i);
			this.targets[i].transform.localPosition = Vector3.forward * 5f;
			this.targets[i].transform.localRotation = Quaternion.identity;
			CharacterAnimator animator = this.targets[i].GetComponentInChildren<CharacterAnimator>();
			if (animator)
			{
				animator.SetColorVariant(0);
				// Both variants use the exporter's configured width and height. The name suffix
				// alone tells the two files apart.
				this.imageExporter.ExportImage(this.targets[i].name + StringDecoder.gue("YzAucG5n"), this.imageExporter.imageWidth, this.imageExporter.imageHeight);
				animator.SetColorVariant(1);
				this.imageExporter.ExportImage(this.targets[i].name + StringDecoder.gue("YzEucG5n"), this.imageExporter.imageWidth, this.imageExporter.imageHeight);
			}
			else
			{
				this.imageExporter.ExportImage(this.targets[i].name + StringDecoder.gue("EnBuZw=="), this.imageExporter.imageWidth, this.imageExporter.imageHeight);
			}
		}
	}

	/// <summary>
	/// Activates the target at the given index and deactivates all others; an out-of-range index
	/// hides every target.
	/// </summary>
	private void ShowOnly(int index)
	{
		for (int i = 0; i < this.targets.Length; i++)
		{
			if (i == index)
			{
				this.targets[i].SetActive(true);
			}
			else
			{
				this.targets[i].SetActive(false);
			}
		}
	}

	public ImageExportService imageExporter;

	public GameObject[] targets;
}

using UnityEngine;

/// <summary>
/// The counter shown over a fighter (its HUD entry): shown or hidden (the count and fraction Show
/// is given are not drawn here), highlighted while a skill runs. It follows its fighter; its view
/// (on a child, switched on and off by the HUD) shows while the counter is shown and the fighter's
/// overlay is on.
/// </summary>
public class Indicator : MonoBehaviour
{
	public Renderer view;

	public bool highlighted;

	public Vector3 offset = new Vector3(0f, 2f, 0f);

	private Character owner;

	private bool visible;

	public void Init(Character character)
	{
		this.owner = character;
		this.Show(false, 0, 0f);
	}

	public void Show(bool visible, int count, float fraction)
	{
		this.visible = visible;
	}

	private void LateUpdate()
	{
		if (this.owner)
		{
			base.transform.position = this.owner.transform.position + this.offset;
			this.view.gameObject.SetActive(this.visible && this.owner.GetVisuals().GetOverlay().visible);
		}
	}
}

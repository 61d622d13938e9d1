using UnityEngine;

/// <summary>
/// The counter shown over a fighter: its view shown or hidden (the count and fraction Show is
/// given are not drawn here), highlighted while a skill runs. It follows its fighter.
/// </summary>
public class Indicator : MonoBehaviour
{
	public Renderer view;

	public bool highlighted;

	public Vector3 offset = new Vector3(0f, 2f, 0f);

	private Character owner;

	public void Init(Character character)
	{
		this.owner = character;
		this.Show(false, 0, 0f);
	}

	public void Show(bool visible, int count, float fraction)
	{
		if (this.view)
		{
			this.view.enabled = visible;
		}
	}

	private void LateUpdate()
	{
		if (this.owner)
		{
			base.transform.position = this.owner.transform.position + this.offset;
		}
	}
}

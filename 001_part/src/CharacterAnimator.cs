using UnityEngine;

/// <summary>
/// The visuals of a fighter (or of a fighter-like entity): the body and head renderers, the
/// animator, the face/light controller, the colour variant and the facing.
/// </summary>
public class CharacterAnimator : MonoBehaviour
{
	/// <summary>
	/// Whether the fighter's overlay (HUD marks over it) is shown; camera close-ups turn it off.
	/// </summary>
	public class OverlayState
	{
		public bool visible = true;
	}

	/// <summary>
	/// Body renderer: its bounds are the fighter's aim and focus point.
	/// </summary>
	public Renderer bodyRenderer;

	/// <summary>
	/// Head renderer, shown on its own when the head comes off.
	/// </summary>
	public Renderer headRenderer;

	/// <summary>
	/// Sorting layer the fighter's parts are drawn in (ColorTinter.SetSortingLayer).
	/// </summary>
	public string MySortingLayer = "Default";

	private int colorVariant;

	private readonly OverlayState overlay = new OverlayState();

	/// <summary>
	/// Picks colour set 0 or 1 (the two skins).
	/// </summary>
	public void SetColorVariant(int variant)
	{
		this.colorVariant = variant;
	}

	public BuffController GetBuffController()
	{
		return base.GetComponentInChildren<BuffController>();
	}

	public Animator GetAnimator()
	{
		return base.GetComponentInChildren<Animator>();
	}

	public OverlayState GetOverlay()
	{
		return this.overlay;
	}

	/// <summary>
	/// Turns the visuals to face left or right (mirrors the x scale). The turn is immediate; the
	/// second flag (animate the turn) has no animation to play here.
	/// </summary>
	public void SetFacing(bool faceLeft, bool animate)
	{
		Vector3 scale = base.transform.localScale;
		scale.x = Mathf.Abs(scale.x) * (faceLeft ? -1f : 1f);
		base.transform.localScale = scale;
	}
}

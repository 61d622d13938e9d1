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

		public bool bea
		{
			get { return this.visible; }
			set { this.visible = value; }
		}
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
	/// Sorting layer the fighter's parts are drawn in (ColorTinter.ApplyPreset).
	/// </summary>
	public string MySortingLayer = "Default";

	private int colorVariant;

	private readonly OverlayState overlay = new OverlayState();

	public Renderer wx
	{
		get { return this.bodyRenderer; }
	}

	public Renderer wy
	{
		get { return this.headRenderer; }
	}

	public Renderer sprite
	{
		get { return this.bodyRenderer; }
	}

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

	public void bob(int variant) => this.SetColorVariant(variant);

	public BuffController boc() => this.GetBuffController();

	public Animator bod() => this.GetAnimator();

	public OverlayState boe() => this.GetOverlay();

	public void boi(bool faceLeft, bool animate) => this.SetFacing(faceLeft, animate);
}

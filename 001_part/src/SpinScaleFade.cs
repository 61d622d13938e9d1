/*
 * Animates a spinning, glowing, pulsing visual from Progress each frame. Spin speed lerps from
 * MinSpin to MaxSpin, and glow alpha is Progress × 0.25. Pulse scale grows from 0.6 to 2.4 over
 * Progress 0–1, then from 2.4 to 5.4 over 1–2.
 */
using System;
using DG.Tweening;
using UnityEngine;

public class SpinScaleFade : MonoBehaviour
{
	public Transform spinTransform;

	public Collider2D bodyCollider;

	public SpriteRenderer glowRenderer;

	public Transform pulseTransform;

	public float MinSpin = 60f;

	public float MaxSpin = 960f;

	private Color glowColor;

	private float spinSpeed;

	public float Progress;

	private void Update()
	{
		this.spinSpeed = Mathf.Lerp(this.MinSpin, this.MaxSpin, this.Progress);
		this.spinTransform.Rotate(0f, 0f, this.spinSpeed * EffectCategory.GetDeltaTime());
		this.glowColor = new Color(0f, 0f, 0f, this.Progress * 0.25f);
		this.glowRenderer.color = this.glowColor;
		// Mathf.Lerp clamps, so scale caps at 5.4 and spin at MaxSpin. Negative Progress logs an
		// error instead.
		if (this.Progress >= 0f && this.Progress < 1f)
		{
			this.pulseTransform.localScale = Vector3.one * Mathf.Lerp(0.6f, 2.4f, this.Progress);
			return;
		}
		if (this.Progress >= 1f)
		{
			this.pulseTransform.localScale = Vector3.one * Mathf.Lerp(2.4f, 5.4f, this.Progress - 1f);
			return;
		}
		Debug.LogError(StringDecoder.gsf(""));
	}
}

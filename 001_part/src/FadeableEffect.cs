using System;
using DG.Tweening;
using UnityEngine;

/// <summary>
/// Colour of one renderer as a multiplicative tint (Color.white / Vector4.one is neutral) and an
/// alpha that can fade on a time channel.
/// </summary>
public class FadeableEffect : MonoBehaviour
{
	/// <summary>
	/// When set, the tint and alpha go back to neutral each time the object is enabled.
	/// </summary>
	public bool autoReset = true;

	private Color tint = Color.white;

	private float alpha = 1f;

	private Tweener fade;

	private void OnEnable()
	{
		if (this.autoReset)
		{
			this.tint = Color.white;
			this.alpha = 1f;
		}
		this.Apply();
	}

	public void SetTint(Color color)
	{
		this.tint = color;
		this.Apply();
	}

	public void SetAlpha(float value)
	{
		this.KillFade();
		this.alpha = value;
		this.Apply();
	}

	/// <summary>
	/// Fades the alpha to a value over a duration after a delay, then calls onDone.
	/// </summary>
	public void FadeAlpha(EffectCategory.ChannelKind channel, float to, float duration, float delay, Action onDone)
	{
		this.KillFade();
		this.fade = TweenHelper.To(channel, this.alpha, to, duration, delegate(float value)
		{
			this.alpha = value;
			this.Apply();
		});
		this.fade.SetDelay(delay);
		this.fade.OnComplete(delegate
		{
			this.fade = null;
			if (onDone != null)
			{
				onDone();
			}
		});
	}

	private void KillFade()
	{
		if (this.fade != null)
		{
			this.fade.Kill(false);
			this.fade = null;
		}
	}

	private void Apply()
	{
		Renderer target = base.GetComponent<Renderer>();
		SpriteRenderer sprite = target as SpriteRenderer;
		if (sprite)
		{
			sprite.color = new Color(this.tint.r, this.tint.g, this.tint.b, this.tint.a * this.alpha);
		}
	}

	private void OnDestroy()
	{
		this.KillFade();
	}
}

using DG.Tweening;
using UnityEngine;

/// <summary>
/// The battle camera and its post effects. The effect values are kept here for the renderer:
/// shake strength is the zoom factor (1 = normal view, smaller = closer, applied to the
/// orthographic size), blur amount the shake, chroma amount the dark
/// mask, zoom scale/strength/center the radial blur.
/// </summary>
public class CameraController : MonoBehaviour
{
	private static CameraController current;

	public Camera view;

	public float baseSize = 5f;

	public float zoomFactor = 1f;

	public Vector3 zoomFocus = new Vector3(0.5f, 0.5f, 0f);

	public float shakeAmount;

	public Vector2 maskSize;

	public Vector3 maskCenter;

	public float maskAlpha;

	public Vector3 radialBlurCenter;

	public float radialBlurStrength;

	public float radialBlurScale;

	private Tweener zoomFactorTween;

	private Tweener shakeAmountTween;

	private Tweener maskAlphaTween;

	private Tweener radialBlurTween;

	public static CameraController Current()
	{
		return CameraController.current;
	}

	/// <summary>
	/// Creates the battle camera (orthographic, with its CameraShake) in a rig looking at the arena
	/// from z = -10; the rig follows the battle frame (Follow).
	/// </summary>
	public static CameraController Create()
	{
		GameObject rig = new GameObject("BattleCameraRig");
		rig.transform.position = new Vector3(0f, 0f, -10f);
		GameObject cameraObject = new GameObject("BattleCamera");
		cameraObject.transform.SetParent(rig.transform, false);
		Camera camera = cameraObject.AddComponent<Camera>();
		camera.orthographic = true;
		cameraObject.AddComponent<CameraShake>().shakeAmount = 1f;
		CameraController controller = rig.AddComponent<CameraController>();
		controller.view = camera;
		camera.orthographicSize = controller.baseSize;
		return controller;
	}

	private void Awake()
	{
		CameraController.current = this;
		if (!this.view)
		{
			this.view = base.GetComponentInChildren<Camera>();
		}
	}

	private void OnDestroy()
	{
		if (CameraController.current == this)
		{
			CameraController.current = null;
		}
	}

	private void LateUpdate()
	{
		if (this.view)
		{
			this.view.orthographicSize = this.baseSize * this.zoomFactor;
		}
	}

	/// <summary>
	/// Centres the rig on the battle frame and fits the view to the frame's height.
	/// </summary>
	public void Follow(Vector2 center, Vector2 size)
	{
		base.transform.position = new Vector3(center.x, center.y, base.transform.position.z);
		this.baseSize = size.y / 2f;
	}

	public Vector3 WorldToViewport(Vector3 position)
	{
		return this.view.WorldToViewportPoint(position);
	}

	public void SetTargetTexture(RenderTexture texture)
	{
		this.view.targetTexture = texture;
	}

	private static Tweener Restart(Tweener running, EffectCategory.ChannelKind channel, float from, float to, float duration, System.Action<float> setter)
	{
		if (running != null && running.IsActive())
		{
			running.Kill();
		}
		return TweenHelper.To(channel, from, to, duration, setter);
	}

	public float GetZoomFactor()
	{
		return this.zoomFactor;
	}

	public void SetZoomFactor(float value)
	{
		this.zoomFactor = value;
	}

	public Tweener TweenZoomFactor(EffectCategory.ChannelKind channel, float to, float duration)
	{
		this.zoomFactorTween = CameraController.Restart(this.zoomFactorTween, channel, this.zoomFactor, to, duration, this.SetZoomFactor);
		return this.zoomFactorTween;
	}

	public void SetZoomFocus(Vector3 viewportPosition)
	{
		this.zoomFocus = viewportPosition;
	}

	public void SetShakeAmount(float value)
	{
		this.shakeAmount = value;
	}

	public Tweener TweenShakeAmount(EffectCategory.ChannelKind channel, float to, float duration)
	{
		this.shakeAmountTween = CameraController.Restart(this.shakeAmountTween, channel, this.shakeAmount, to, duration, this.SetShakeAmount);
		return this.shakeAmountTween;
	}

	public void SetMaskSize(Vector2 offset)
	{
		this.maskSize = offset;
	}

	public void SetMaskCenter(Vector3 worldPosition)
	{
		this.maskCenter = worldPosition;
	}

	public void SetMaskAlpha(float value)
	{
		this.maskAlpha = value;
	}

	public Tweener TweenMaskAlpha(EffectCategory.ChannelKind channel, float to, float duration)
	{
		this.maskAlphaTween = CameraController.Restart(this.maskAlphaTween, channel, this.maskAlpha, to, duration, this.SetMaskAlpha);
		return this.maskAlphaTween;
	}

	public void SetRadialBlurCenter(Vector3 viewportPosition)
	{
		this.radialBlurCenter = viewportPosition;
	}

	public void SetRadialBlurStrength(float value)
	{
		this.radialBlurStrength = value;
	}

	public void SetRadialBlurScale(float value)
	{
		this.radialBlurScale = value;
	}

	public Tweener TweenRadialBlurScale(EffectCategory.ChannelKind channel, float to, float duration)
	{
		this.radialBlurTween = CameraController.Restart(this.radialBlurTween, channel, this.radialBlurScale, to, duration, this.SetRadialBlurScale);
		return this.radialBlurTween;
	}
}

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

	public float shakeStrength = 1f;

	public Vector3 shakeOffset = new Vector3(0.5f, 0.5f, 0f);

	public float blurAmount;

	public Vector2 blurOffset;

	public Vector3 blurCenter;

	public float chromaAmount;

	public Vector3 zoomCenter;

	public float zoomStrength;

	public float zoomScale;

	private Tweener shakeTween;

	private Tweener blurTween;

	private Tweener chromaTween;

	private Tweener zoomTween;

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
			this.view.orthographicSize = this.baseSize * this.shakeStrength;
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

	public float GetShakeStrength()
	{
		return this.shakeStrength;
	}

	public void SetShakeStrength(float value)
	{
		this.shakeStrength = value;
	}

	public Tweener TweenShakeStrength(EffectCategory.ChannelKind channel, float to, float duration)
	{
		this.shakeTween = CameraController.Restart(this.shakeTween, channel, this.shakeStrength, to, duration, this.SetShakeStrength);
		return this.shakeTween;
	}

	public void SetShakeOffset(Vector3 viewportPosition)
	{
		this.shakeOffset = viewportPosition;
	}

	public void SetBlurAmount(float value)
	{
		this.blurAmount = value;
	}

	public Tweener TweenBlurAmount(EffectCategory.ChannelKind channel, float to, float duration)
	{
		this.blurTween = CameraController.Restart(this.blurTween, channel, this.blurAmount, to, duration, this.SetBlurAmount);
		return this.blurTween;
	}

	public void SetBlurOffset(Vector2 offset)
	{
		this.blurOffset = offset;
	}

	public void SetBlurCenter(Vector3 worldPosition)
	{
		this.blurCenter = worldPosition;
	}

	public void SetChromaAmount(float value)
	{
		this.chromaAmount = value;
	}

	public Tweener TweenChromaAmount(EffectCategory.ChannelKind channel, float to, float duration)
	{
		this.chromaTween = CameraController.Restart(this.chromaTween, channel, this.chromaAmount, to, duration, this.SetChromaAmount);
		return this.chromaTween;
	}

	public void SetZoomCenter(Vector3 viewportPosition)
	{
		this.zoomCenter = viewportPosition;
	}

	public void SetZoomStrength(float value)
	{
		this.zoomStrength = value;
	}

	public void SetZoomScale(float value)
	{
		this.zoomScale = value;
	}

	public Tweener TweenZoomScale(EffectCategory.ChannelKind channel, float to, float duration)
	{
		this.zoomTween = CameraController.Restart(this.zoomTween, channel, this.zoomScale, to, duration, this.SetZoomScale);
		return this.zoomTween;
	}
}

/*
 * Starts the death shot with fixed strengths. A size-2 mask darkens around the midpoint of the
 * target's body and head bounds, and the camera zooms to 0.6 there. Shake starts at 0.8 and fades
 * out, a radial blur grows from that point and the HUD is hidden. Unlike the hit variant, it
 * leaves the target's overlay as it is.
 */
using UnityEngine;
using BehaviorDesigner.Runtime.Tasks;
using BehaviorDesigner.Runtime;
using DG.Tweening;

[TaskCategory("a3ftg")]
public class DieCameraEnter : Action
{
	private const float ZoomInFactor = 0.6f;

	private const float ShakeStrength = 0.8f;

	private const float RadialBlurFactor = 0.3333f;

	private float _startTime;

	public float FadeDuration = 0.125f;

	public float BlackMaskAlpha = 0.4f;

	public override void OnStart()
	{
		Character target = BehaviorController.Instance().Target;
		Vector3 center = (target.GetVisuals().bodyRenderer.bounds.center + target.GetVisuals().headRenderer.bounds.center) / 2f;
		Vector3 viewportCenter = CameraController.Current().WorldToViewport(center);
		CameraController.Current().SetMaskSize(Vector2.one * 2f);
		CameraController.Current().SetMaskCenter(center);
		CameraController.Current().TweenMaskAlpha(EffectCategory.ChannelKind.Moment, BlackMaskAlpha, FadeDuration);
		CameraController.Current().SetZoomFocus(viewportCenter);
		CameraController.Current().TweenZoomFactor(EffectCategory.ChannelKind.Moment, ZoomInFactor, FadeDuration);
		CameraController.Current().SetShakeAmount(ShakeStrength);
		// With the defaults, shake lasts FadeDuration + 0.36 = 0.485 and the linear blur
		// FadeDuration + 0.5 = 0.625. OnUpdate succeeds after only 0.125, so both effects run on
		// past this task.
		CameraController.Current().TweenShakeAmount(EffectCategory.ChannelKind.Moment, 0f, FadeDuration + 0.36f);
		CameraController.Current().SetRadialBlurCenter(viewportCenter);
		CameraController.Current().SetRadialBlurStrength(RadialBlurFactor);
		CameraController.Current().SetRadialBlurScale(0f);
		CameraController.Current().TweenRadialBlurScale(EffectCategory.ChannelKind.Moment, 1f, FadeDuration + 0.5f).SetEase(Ease.Linear);
		GameSession.Instance().GetViews().SetHudVisible(false);
		HudController.GetInstance().SetEntriesEnabled(false);
		_startTime = EffectCategory.GetMomentTime();
	}

	public override TaskStatus OnUpdate()
	{
		if (EffectCategory.GetMomentTime() - _startTime >= FadeDuration)
		{
			return TaskStatus.Success;
		}
		return TaskStatus.Running;
	}
}

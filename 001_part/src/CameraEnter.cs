/*
 * Opens a close-up on the controller's target. It hides the target's overlay and zooms with an
 * OutCubic ease toward the midpoint of the body and head renderer bounds. It fades in a black mask
 * centred there and turns off the HUD and its entries. OnUpdate succeeds after FadeDuration plus
 * Wait, which is 0.3333 + 0.16 = 0.4933 with the defaults, so the zoom settles before the next
 * task runs.
 */
using UnityEngine;
using BehaviorDesigner.Runtime.Tasks;
using BehaviorDesigner.Runtime;
using DG.Tweening;

[BehaviorDesigner.Runtime.Tasks.TaskCategoryAttribute("a3ftg")]
public class CameraEnter : BehaviorDesigner.Runtime.Tasks.Action
{
    private float _startTime;

	public float FadeDuration = 0.3333f;

	public float BlackMaskAlpha = 0.5f;

	public float ZoomInFactor = 0.4f;

	public float Wait = 0.16f;

	public override void OnStart()
	{
		Character target = BehaviorController.Instance().Target;
		Vector3 center = (target.GetVisuals().bodyRenderer.bounds.center + target.GetVisuals().headRenderer.bounds.center) / 2f;
		Vector3 viewportCenter = CameraController.Current().WorldToViewport(center);
		target.GetVisuals().GetOverlay().visible = false;
		CameraController.Current().SetZoomFocus(viewportCenter);
		CameraController.Current().TweenZoomFactor(EffectCategory.ChannelKind.Moment, ZoomInFactor, FadeDuration).SetEase(Ease.OutCubic);
		CameraController.Current().SetMaskSize(Vector2.one * 6f);
		CameraController.Current().SetMaskCenter(center);
		CameraController.Current().TweenMaskAlpha(EffectCategory.ChannelKind.Moment, BlackMaskAlpha, FadeDuration);
		GameSession.Instance().GetViews().SetHudVisible(false);
		HudController.GetInstance().SetEntriesEnabled(false);
		_startTime = EffectCategory.GetMomentTime();
	}

	public override TaskStatus OnUpdate()
	{
		if (EffectCategory.GetMomentTime() - _startTime >= FadeDuration + Wait)
		{
			return TaskStatus.Success;
		}
		return TaskStatus.Running;
	}
}

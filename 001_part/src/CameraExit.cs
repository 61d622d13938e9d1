/*
 * Undoes the close-up: zoom tweens back to 1 and mask alpha to 0 over FadeDuration, the HUD and
 * its entries come back on, and OnUpdate succeeds once FadeDuration has passed on the moment
 * clock.
 */
using UnityEngine;
using BehaviorDesigner.Runtime.Tasks;
using DG.Tweening;

[TaskCategory("a3ftg")]
public class CameraExit : Action
{
	public float FadeDuration = 0.3333f;

	private float _startTime;

	public override void OnStart()
	{
		_ = BehaviorController.Instance().Target;
		CameraController.Current().TweenZoomFactor(EffectCategory.ChannelKind.Moment, 1f, FadeDuration).SetEase(Ease.OutCubic);
		CameraController.Current().TweenMaskAlpha(EffectCategory.ChannelKind.Moment, 0f, FadeDuration);
		GameSession.Instance().GetViews().SetHudVisible(true);
		HudController.GetInstance().SetEntriesEnabled(true);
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

	public override void OnEnd()
	{
		// Overlay visibility and the effect root change in OnEnd, so they switch only when the
		// task ends rather than at the start of the fade.
		BehaviorController controller = BehaviorController.Instance();
		controller.Target.GetVisuals().GetOverlay().visible = true;
		controller.EffectRoot.SetActive(value: false);
	}
}

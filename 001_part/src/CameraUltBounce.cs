/*
 * Gives an ultimate a zoom punch. Primary particles stop with their children and secondary ones
 * play. The zoom snaps 0.15 below its current value, then eases out to 0.3 above it over
 * BounceDuration. Shake is zeroed, a sound plays and an animator bool is cleared.
 */
using UnityEngine;
using BehaviorDesigner.Runtime.Tasks;
using DG.Tweening;

[TaskCategory("a3ftg")]
public class CameraUltBounce : Action
{
	public float BounceDuration = 0.3333f;

	public float Wait = 0.2f;

	private float _startTime;

	public override void OnStart()
	{
		BehaviorController controller = BehaviorController.Instance();
		Character target = controller.Target;
		controller.PrimaryParticles.Stop(true);
		controller.SecondaryParticles.Play(withChildren: true);
		// Both ends come from the same current zoom, so from 0.4 the snap goes to 0.25 and the
		// tween to 0.7. The task succeeds after 0.3333 + 0.2 = 0.5333 with the defaults.
		float startZoom = CameraController.Current().GetZoomFactor() - 0.15f;
		float endZoom = CameraController.Current().GetZoomFactor() + 0.3f;
		CameraController.Current().SetZoomFactor(startZoom);
		CameraController.Current().TweenZoomFactor(EffectCategory.ChannelKind.Moment, endZoom, BounceDuration).SetEase(Ease.OutCubic);
		CameraController.Current().SetShakeAmount(0f);
		AudioController.Play("UltCamShake");
		target.GetVisuals().GetAnimator().SetBool(StringDecoder.got("7Gx0"), value: false);
		_startTime = EffectCategory.GetMomentTime();
	}

	public override TaskStatus OnUpdate()
	{
		if (EffectCategory.GetMomentTime() - _startTime >= BounceDuration + Wait)
		{
			return TaskStatus.Success;
		}
		return TaskStatus.Running;
	}
}

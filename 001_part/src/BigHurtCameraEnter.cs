/*
 * Plays a short hit reaction on the camera, scaled by the controller's Strength. It darkens a mask
 * around the target and zooms toward a point halfway between the body and head renderer bounds. It
 * also starts a shake that decays to zero and grows a radial blur from that same viewport point.
 * OnStart fires every tween on the Moment channel and records the start time. OnUpdate reports
 * Success once FadeDuration plus the strength-derived stay has passed on the moment clock.
 */
using UnityEngine;
using BehaviorDesigner.Runtime.Tasks;
using BehaviorDesigner.Runtime;
using DG.Tweening;

[TaskCategory("a3ftg")]
public class BigHurtCameraEnter : BehaviorDesigner.Runtime.Tasks.Action
{
    [System.NonSerialized]
    public Vector2 ZoomInDeltaMinMax = new Vector2(0.98f, 0.95f);
    [System.NonSerialized]
    public Vector2 RadialBlurMinMax = new Vector2(0.06f, 0.12f);
    [System.NonSerialized]
    public Vector2 ShakeStrengthMinMax = new Vector2(0.4f, 0.8f);
    public float FadeDuration = 0.125f;
    public float BlackMaskAlpha = 0.05f;

    private float _startTime;
    private float _stayDuration;

    public override void OnStart()
    {
        BehaviorController controller = BehaviorController.Instance();
        Character target = controller.Target;

        // Mathf.Lerp clamps Strength to 0..1, so at Strength 0.5 this gives a stay of 0.085, zoom
        // 0.965, shake 0.6 and blur 0.09.
        float stayDuration = Mathf.Lerp(0.02f, 0.15f, controller.Strength);
        float zoomInFactor = Mathf.Lerp(ZoomInDeltaMinMax.x, ZoomInDeltaMinMax.y, controller.Strength);
        float shakeStrength = Mathf.Lerp(ShakeStrengthMinMax.x, ShakeStrengthMinMax.y, controller.Strength);
        float radialBlurFactor = Mathf.Lerp(RadialBlurMinMax.x, RadialBlurMinMax.y, controller.Strength);

        Vector3 posFocus = (target.GetVisuals().bodyRenderer.bounds.center + target.GetVisuals().headRenderer.bounds.center) * 0.5f;
        Vector3 viewportFocus = CameraController.Current().WorldToViewport(posFocus);

        target.GetVisuals().GetOverlay().visible = false;
        CameraController.Current().SetMaskSize(Vector2.one * 7f);
        CameraController.Current().SetMaskCenter(posFocus);
        CameraController.Current().TweenMaskAlpha(EffectCategory.ChannelKind.Moment, BlackMaskAlpha, FadeDuration);
        CameraController.Current().SetZoomFocus(viewportFocus);
        CameraController.Current().TweenZoomFactor(EffectCategory.ChannelKind.Moment, zoomInFactor, FadeDuration);
        CameraController.Current().SetShakeAmount(shakeStrength);
        // Shake and blur run for fade, stay and a second fade. With Strength 0.5 they last 0.335
        // while the task finishes at 0.21, so the last fade keeps playing after it.
        CameraController.Current().TweenShakeAmount(EffectCategory.ChannelKind.Moment, 0f, FadeDuration + stayDuration + FadeDuration);
        CameraController.Current().SetRadialBlurCenter(viewportFocus);
        CameraController.Current().SetRadialBlurStrength(radialBlurFactor);
        CameraController.Current().SetRadialBlurScale(0f);
        CameraController.Current().TweenRadialBlurScale(EffectCategory.ChannelKind.Moment, 1f, FadeDuration + stayDuration + FadeDuration);

        _startTime = EffectCategory.GetMomentTime();
        _stayDuration = stayDuration;
    }

    public override TaskStatus OnUpdate()
    {
        if (EffectCategory.GetMomentTime() - _startTime >= FadeDuration + _stayDuration)
        {
            return TaskStatus.Success;
        }
        return TaskStatus.Running;
    }
}

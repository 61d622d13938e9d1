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

        float normalTime = Mathf.Lerp(0.02f, 0.15f, controller.Duration);
        float zoomInFactor = Mathf.Lerp(ZoomInDeltaMinMax.x, ZoomInDeltaMinMax.y, controller.Duration);
        float shakeStrength = Mathf.Lerp(ShakeStrengthMinMax.x, ShakeStrengthMinMax.y, controller.Duration);
        float radialBlurFactor = Mathf.Lerp(RadialBlurMinMax.x, RadialBlurMinMax.y, controller.Duration);

        Vector3 posFocus = (target.ow().bodyRenderer.bounds.center + target.ow().headRenderer.bounds.center) * 0.5f;
        Vector3 posCamera = CameraController.Current().WorldToViewport(posFocus);

        target.ow().GetOverlay().visible = false;
        CameraController.Current().SetBlurOffset(Vector2.one * 7f);
        CameraController.Current().SetBlurCenter(posFocus);
        CameraController.Current().TweenChromaAmount(EffectCategory.ChannelKind.Moment, BlackMaskAlpha, FadeDuration);
        CameraController.Current().SetShakeOffset(posCamera);
        CameraController.Current().TweenShakeStrength(EffectCategory.ChannelKind.Moment, zoomInFactor, FadeDuration);
        CameraController.Current().SetBlurAmount(shakeStrength);
        CameraController.Current().TweenBlurAmount(EffectCategory.ChannelKind.Moment, 0f, FadeDuration + normalTime + FadeDuration);
        CameraController.Current().SetZoomCenter(posCamera);
        CameraController.Current().SetZoomStrength(radialBlurFactor);
        CameraController.Current().SetZoomScale(0f);
        CameraController.Current().TweenZoomScale(EffectCategory.ChannelKind.Moment, 1f, FadeDuration + normalTime + FadeDuration);

        _startTime = EffectCategory.GetMomentTime();
        _stayDuration = normalTime;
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

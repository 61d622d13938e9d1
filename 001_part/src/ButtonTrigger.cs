/*
 * A plain Unity component holding inspector-set settings for a menu button; it has no methods, so
 * any behaviour comes from code reading these fields.
 */
using UnityEngine;

public class ButtonTrigger : MonoBehaviour
{
    [Header("confirm 时，隐藏哪个物体")]
    public GameObject confirmHideObject;
    [Header("confirm 时，激活哪个物体")]
    public GameObject confirmShowObject;
    public int targetIndex;
    [Header("confirm 时，是否有需要被调用的方法")]
    public bool hasConfirmCall;
    [Header("hover 时，是否有需要被调用的方法")]
    public bool hasHoverCall;
    [Header("光标停在这个 button 上时，点击了 cancel，转换成一个 confirm 事件，给哪个物体。")] public ButtonTrigger cancelTarget;
}

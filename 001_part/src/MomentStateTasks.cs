/*
 * Small Behavior Designer actions that each act once in OnStart: marking the moment complete on
 * the behavior controller, returning it to playing, or logging the driver's physics-tick count.
 */
using UnityEngine;
using BehaviorDesigner.Runtime.Tasks;

[TaskCategory("a3ftg")]
public class PlayMomentComplete : Action
{
	public override void OnStart()
	{
		BehaviorController.Instance().Complete();
	}
}

[TaskCategory("a3ftg")]
public class ResetMomentState : Action
{
	public override void OnStart()
	{
		BehaviorController.Instance().MarkPlaying();
	}
}

[TaskCategory("a3ftg")]
public class SetMomentPropertyValue : Action
{
	public bool Value;

	public override void OnStart()
	{
		Debug.Log(MomentDriver.Instance().FrameCount());
	}
}

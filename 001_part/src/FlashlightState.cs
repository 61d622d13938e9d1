/*
 * Forms a pair with AnimatorResetState: entering disables a Light on a scene object found by name,
 * exiting enables a Light found the same way, and releasing the button returns to the reset state.
 */
using UnityEngine;

public class FlashlightState : CharacterState
{
	public override void Enter()
	{
		GameObject.Find(StringDecoder.hax("InoXBQICAKw9PDCX")).GetComponent<Light>().enabled = false;
	}

	public override void Exit()
	{
		GameObject.Find(StringDecoder.hay("bkYKBDg6CIUyNDS8")).GetComponent<Light>().enabled = true;
	}

	public override void Update()
	{
		if (!Input.GetButton(StringDecoder.haz("/2lyZTE=")))
		{
			ChangeState(typeof(AnimatorResetState));
		}
	}
}

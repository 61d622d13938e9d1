/*
 * Clears one bool parameter on the owner's Animator when entered, then polls a button each frame
 * and switches to FlashlightState while it is held.
 */
using UnityEngine;

public class AnimatorResetState : CharacterState
{
	private Animator animator;

	public override void Enter()
	{
		CharacterStateMachine stateMachine = GetMachine();
		animator = stateMachine.Owner.GetComponent<Animator>();
		animator.SetBool(StringDecoder.hav("UmJZBaMwCASDywKe"), false);
	}

	public override void Exit()
	{
	}

	public override void Update()
	{
		// Checked every frame, so the switch happens on the first frame the button reads as held.
		if (Input.GetButton(StringDecoder.haw("PmlyZTE=")))
		{
			ChangeState(typeof(FlashlightState));
		}
	}
}

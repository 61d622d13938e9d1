using UnityEngine;

public class AnimatorResetState : oy
{
	private Animator animator;

	public override void Enter()
	{
		CharacterStateMachine stateMachine = (CharacterStateMachine)dxq();
		animator = stateMachine.Owner.GetComponent<Animator>();
		animator.SetBool(StringDecoder.hav("UmJZBaMwCASDywKe"), false);
	}

	public override void Exit()
	{
	}

	public override void Update()
	{
		if (Input.GetButton(StringDecoder.haw("PmlyZTE=")))
		{
			dxn(typeof(FlashlightState));
		}
	}
}

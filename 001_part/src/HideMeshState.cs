using UnityEngine;

public class HideMeshState : CharacterState
{
	public override void Enter()
	{
		SkinnedMeshRenderer[] componentsInChildren = ((CharacterStateMachine)GetMachine()).Owner.GetComponentsInChildren<SkinnedMeshRenderer>();
		if (componentsInChildren.Length != 0)
		{
			SkinnedMeshRenderer[] array = componentsInChildren;
			foreach (SkinnedMeshRenderer skinnedMeshRenderer in array)
			{
				skinnedMeshRenderer.enabled = false;
			}
		}
	}

	public override void Exit()
	{
	}

	public override void Update()
	{
	}
}

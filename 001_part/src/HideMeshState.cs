/*
 * Disables every SkinnedMeshRenderer found on the owner and its children when entered, hiding the
 * character mesh; Exit and Update are empty, so the renderers stay disabled after the state is
 * left.
 */
using UnityEngine;

public class HideMeshState : CharacterState
{
	public override void Enter()
	{
		SkinnedMeshRenderer[] meshRenderers = GetMachine().Owner.GetComponentsInChildren<SkinnedMeshRenderer>();
		if (meshRenderers.Length != 0)
		{
			SkinnedMeshRenderer[] renderers = meshRenderers;
			foreach (SkinnedMeshRenderer skinnedMeshRenderer in renderers)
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

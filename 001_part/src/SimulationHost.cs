/*
 * Creates a per-player GameObject that, each physics step, forwards that player's directional and
 * button state to a chosen PlayerSelectPanel through InputSender.
 */
using UnityEngine;

public class SimulationHost : MonoBehaviour
{
	private PlayerInput input;

	private PlayerSelectPanel target;

	public static SimulationHost Create(PlayerInput playerInput)
	{
		// The object is named after the player id, which tells one player's host from another.
		GameObject host = new GameObject(string.Concat(new object[]
		{
			StringDecoder.gww(""),
			playerInput.GetPlayerId()
		}));
		SimulationHost result = host.AddComponent<SimulationHost>();
		result.input = playerInput;
		return result;
	}

	public void DestroySelf()
	{
		Object.Destroy(gameObject);
	}

	public void SetTarget(PlayerSelectPanel panel)
	{
		target = panel;
	}

	private void FixedUpdate()
	{
		// With no target nothing is sent, so the host stays idle until SetTarget gives it a panel.
		if (target == null)
		{
			return;
		}
		InputSender.SendButtonInput(target, input.IsSecondPositiveDown(), input.IsSecondNegativeDown(), input.IsFirstNegativeDown(), input.IsFirstPositiveDown(), input.IsPrimaryDown(), input.IsSecondaryDown(), false);
	}
}

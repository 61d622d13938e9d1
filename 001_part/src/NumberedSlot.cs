using UnityEngine;

/// <summary>
/// One slot of the selection board: the fighter with this index, and the slots next to it
/// (null at an edge of the board).
/// </summary>
public class NumberedSlot : MonoBehaviour
{
	public int slotIndex;

	public NumberedSlot NeighborUp;

	public NumberedSlot NeighborDown;

	public NumberedSlot NeighborLeft;

	public NumberedSlot NeighborRight;

	public int GetSlotIndex()
	{
		return this.slotIndex;
	}
}

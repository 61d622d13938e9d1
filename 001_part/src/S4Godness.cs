/*
 * Keeps the selection scene's slot board and spawn-point rig behind a static instance that Awake
 * sets and OnDestroy clears only while it still points at this object. Create builds the scene in
 * code. It places the slots on a grid, links each slot to its grid neighbours in a second pass
 * once all of them exist, then adds two spawn points per side and hands the slots and the rig to
 * the new component.
 */
using UnityEngine;

/// <summary>
/// The selection scene: the board of fighter slots that both PlayerSelectPanels move on,
/// and the spawn points of the confirmed fighters (<see cref="Confirm"/>).
/// </summary>
public class S4Godness : MonoBehaviour
{
	public static S4Godness instance;

	public NumberedSlot[] buttons;

	public S4Confirm confirm;

	private void Awake()
	{
		S4Godness.instance = this;
	}

	private void OnDestroy()
	{
		// An older instance destroyed after a newer one's Awake must not clear the newer
		// reference.
		if (S4Godness.instance == this)
		{
			S4Godness.instance = null;
		}
	}

	public NumberedSlot[] Buttons()
	{
		return this.buttons;
	}

	public S4Confirm Confirm()
	{
		return this.confirm;
	}

	// Builds the scene in code: GameData.SlotCount slots in rows of Columns (the left board
	// starts on slot 0, the right one on slot 3), and two spawn points per side.
	public static S4Godness Create()
	{
		GameObject root = new GameObject("S4Godness");
		int count = GameData.SlotCount;
		NumberedSlot[] slots = new NumberedSlot[count];
		for (int i = 0; i < count; i++)
		{
			GameObject slotObject = new GameObject("Slot" + i);
			slotObject.transform.SetParent(root.transform, false);
			int column = i % S4Godness.Columns;
			int row = i / S4Godness.Columns;
			// With Columns 3, x is (column - 1) * 2, giving -2, 0 and 2, and y drops by 2 per row
			// from 1, so slot 4 sits at (0, -1).
			slotObject.transform.localPosition = new Vector3((column - (S4Godness.Columns - 1) * 0.5f) * 2f, 1f - row * 2f, 0f);
			slotObject.AddComponent<SpriteRenderer>();
			slots[i] = slotObject.AddComponent<NumberedSlot>();
			slots[i].slotIndex = i;
		}
		for (int i = 0; i < count; i++)
		{
			int column = i % S4Godness.Columns;
			slots[i].NeighborUp = (i - S4Godness.Columns >= 0) ? slots[i - S4Godness.Columns] : null;
			slots[i].NeighborDown = (i + S4Godness.Columns < count) ? slots[i + S4Godness.Columns] : null;
			slots[i].NeighborLeft = (column > 0) ? slots[i - 1] : null;
			// The i + 1 < count check keeps a short last row from linking past the end of the
			// array. Up and Down likewise stay null outside the array.
			slots[i].NeighborRight = (column < S4Godness.Columns - 1 && i + 1 < count) ? slots[i + 1] : null;
		}
		GameObject confirmObject = new GameObject("Confirm");
		confirmObject.transform.SetParent(root.transform, false);
		S4Confirm confirm = confirmObject.AddComponent<S4Confirm>();
		confirm.leftPoints = S4Godness.CreatePoints(confirmObject.transform, "LeftPoints", -7f);
		// CreatePoints puts its two points at x and x + 2 with y at -3, so the left points sit at
		// -7 and -5 and the right ones at 5 and 7.
		confirm.rightPoints = S4Godness.CreatePoints(confirmObject.transform, "RightPoints", 5f);
		S4Godness godness = root.AddComponent<S4Godness>();
		godness.buttons = slots;
		godness.confirm = confirm;
		return godness;
	}

	private static PointRig CreatePoints(Transform parent, string name, float x)
	{
		GameObject rigObject = new GameObject(name);
		rigObject.transform.SetParent(parent, false);
		PointRig rig = rigObject.AddComponent<PointRig>();
		rig.Points = new Transform[2];
		for (int i = 0; i < 2; i++)
		{
			GameObject point = new GameObject("Point" + i);
			point.transform.SetParent(rigObject.transform, false);
			point.transform.localPosition = new Vector3(x + 2f * i, -3f, 0f);
			rig.Points[i] = point.transform;
		}
		return rig;
	}

	public const int Columns = 3;
}

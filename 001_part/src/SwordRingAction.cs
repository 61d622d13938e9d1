
using UnityEngine;

/// <summary>
/// Flying swords (Jian): a ring of seven slots turning around the fighter; the sword entities
/// (QuestLog) come out of the origin and follow their slot while the action lasts.
/// </summary>
[Action(HitType.Jian)]
public class SwordRingAction : ActionBase4
{
	public const int SlotCount = 7;

	private const float Radius = 1.6f;

	private const float DegreesPerTick = 3f;

	private Character character;

	private Transform ring;

	private Transform[] slots;

	/// <summary>
	/// The ring's turn (its z angle), sent with the snapshot: a client does not step the action.
	/// </summary>
	public struct RingData : ISerializable
	{
		public float Angle;

		public void Read(StateStream stream)
		{
			this.Angle = ValueCodec.ReadAngle(stream);
		}

		public void Write(StateStream stream)
		{
			ValueCodec.WriteAngle(stream, this.Angle);
		}

		public int GetSize()
		{
			return SizeTable.AngleSize();
		}
	}

	protected override void OnAttached()
	{
		this.character = (Character)this.owner;
		this.ring = new GameObject("SwordRing").transform;
		this.ring.SetParent(this.character.transform, false);
		this.slots = new Transform[SwordRingAction.SlotCount];
		for (int i = 0; i < SwordRingAction.SlotCount; i++)
		{
			Transform slot = new GameObject("Slot" + i).transform;
			slot.SetParent(this.ring, false);
			float angle = 360f * i / SwordRingAction.SlotCount;
			slot.localPosition = Quaternion.Euler(0f, 0f, angle) * Vector3.right * SwordRingAction.Radius;
			slot.localRotation = Quaternion.Euler(0f, 0f, angle + 90f);
			this.slots[i] = slot;
		}
		for (int i = 0; i < SwordRingAction.SlotCount; i++)
		{
			QuestLog.SlotSnapshot state = default(QuestLog.SlotSnapshot);
			state.Index = i;
			this.character.Launch(LaunchType.SwordRing, this.Origin().position, 0f, state);
		}
	}

	protected override void OnDataChanged(ISerializable actionData)
	{
	}

	protected override bool OnTick()
	{
		this.ring.localRotation = Quaternion.Euler(0f, 0f, this.ring.localEulerAngles.z + SwordRingAction.DegreesPerTick);
		return false;
	}

	public override ISerializable CreateData()
	{
		return new RingData { Angle = this.ring.localEulerAngles.z };
	}

	public override void ApplyData(ISerializable actionData)
	{
		this.ring.localRotation = Quaternion.Euler(0f, 0f, ((RingData)actionData).Angle);
	}

	protected override void OnDetach()
	{
		if (this.ring)
		{
			Object.Destroy(this.ring.gameObject);
		}
	}

	/// <summary>
	/// Where the swords come out: the fighter's weapon.
	/// </summary>
	public Transform Origin()
	{
		return this.character.Weapon.transform;
	}

	public Transform[] Slots()
	{
		return this.slots;
	}
}

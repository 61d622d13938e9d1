/*
 * Round-trips the game's network state structs through StateStream and checks the codec's ranges,
 * sizes and precision. Writing advances stream.Position by each value's GetSize(), and a reader
 * built from ToArray() must consume exactly as much, so a size mismatch in any one struct shifts
 * every value after it. Field values are compared by reflection, with floats allowed a
 * quantization error.
 */
using Xunit;
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

public class SerializationTests
{
	// Half the coarsest step in use (SpinData, 0.1): every float field must come back this close.
	private const float Tolerance = 0.05f + 1e-4f;

	/// <summary>
	/// Walks every instance field, private ones included, so a field left out of Write/Read shows
	/// up even when it has no public property.
	/// </summary>
	private static void AssertFieldsEqual(object expected, object actual)
	{
		Assert.Equal(expected.GetType(), actual.GetType());
		foreach (FieldInfo field in expected.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
		{
			object e = field.GetValue(expected);
			object a = field.GetValue(actual);
			string where = expected.GetType().Name + "." + field.Name;
			// Floats and Vector2 are compared within Tolerance because the codec quantizes them;
			// everything else, ints, enums, bools, strings and null, must match exactly.
			if (e is float ef)
			{
				Assert.True(Math.Abs(ef - (float)a) <= Tolerance, where + ": " + ef + " vs " + a);
			}
			else if (e is Vector2 ev)
			{
				Vector2 av = (Vector2)a;
				Assert.True(Math.Abs(ev.x - av.x) <= Tolerance && Math.Abs(ev.y - av.y) <= Tolerance, where + ": " + ev + " vs " + av);
			}
			else if (e is ISerializable payload)
			{
				AssertFieldsEqual(payload, a);
			}
			else
			{
				Assert.Equal(e, a);
			}
		}
	}

	[Fact]
	public void StructsRoundTripInOrderAndSizesAddUp()
	{
		// One value of each serialized struct, with negative, fractional and enum fields, so each
		// field's encoding is exercised at least once.
		var values = new List<ISerializable>
		{
			new ActorState.ActorStateData { Kind = ActorState.ActorPhase.OverFollowBody, Position = new Vector2(-12.3f, 4.5f), Direction = new Vector2(0.6f, -0.8f), TargetId = 2, EntityId = -1 },
			new ActorState.ProjectileInitState { PowerLevel = 0.73f, Velocity = new Vector2(30f, -2.25f) },
			new CharacterStats.CharacterStatsData { Position = new Vector2(1f, 2f), Angle = 123.4f, Velocity = new Vector2(-5f, 9.9f), MeasuredVelocity = new Vector2(0.5f, 0f), FlightStage = CharacterStats.StatKind.Return },
			new CharacterStats.CharacterEquipData { Kind = CharacterStats.EquipSlot.IdleStateHit, HitLayer = 9, HitPoint = new Vector2(3f, -4f), HitNormal = new Vector2(0f, 1f) },
			new GroundEnemy.HitEvent { Kind = GroundEnemy.HitKind.Ground, Position = new Vector2(7f, -1f), Direction = new Vector2(-1f, 0f) },
			new GroundEnemy.BodySnapshot { Position = new Vector2(0.1f, 0.2f), Angle = 350f, Velocity = new Vector2(1f, 1f), FacingLeft = true },
			new Inventory.ItemSlotData { Slot = BodyPart.Head },
			new QuestLog.QuestProgressData { Kind = QuestLog.QuestStatus.OverExplode, Position = new Vector2(5f, 5f), Direction = new Vector2(0.7071f, 0.7071f) },
			new QuestLog.SlotSnapshot { Index = 6 },
			new ScoreRecord.ScoreData { Kind = ScoreRecord.ScoreTier.Heal, SourceId = 3 },
			new Missile.SpeedSnapshot { Position = new Vector2(-100f, 50f), Angle = 90f, Speed = 17.5f },
			new Mine.MineImpact { Scale = 0.4f, Velocity = new Vector2(0f, -3f) },
			new ChargeShotAction.ChargeData { charge = 0.55f },
			new SpinningDamageAction.SpinData { spin = 0.26f },
			new ToggleAction.ToggleData { toggled = true },
			new PoisonCloudAction.CloudData { ticks = 1800 },
			new ContinuousHurtAction.HurtData { HurtAmount = -123456 },
			new VelocityPushAction.KnockbackInfo { velocity = new Vector2(-8f, 12f) },
			new CreatePropInfo { id = 4, instanceId = 77, prefabPath = "Prop/Tower", SenderId = 1, position = new Vector2(2f, 3f) },
		};
		var stream = new StateStream();
		int size = 0;
		foreach (ISerializable value in values)
		{
			value.Write(stream);
			size += value.GetSize();
			// The running GetSize() total must equal Position after every write, which pins a size
			// error to the struct that caused it rather than to the end of the stream.
			Assert.Equal(size, stream.Position);
		}

		var reader = new StateStream(stream.ToArray());
		foreach (ISerializable value in values)
		{
			// A fresh default instance of the same type is filled by Read; going through the
			// interface, the boxed copy is what gets filled, so this also works for structs.
			ISerializable copy = (ISerializable)Activator.CreateInstance(value.GetType());
			copy.Read(reader);
			AssertFieldsEqual(value, copy);
		}
		// The reader must stop exactly where the writer did, so no struct reads more or fewer bits
		// than it wrote.
		Assert.Equal(size, reader.Position);
	}

	[Fact]
	public void RangeEndsRoundTripAndValuesOutsideAreRefused()
	{
		var stream = new StateStream();
		stream.WriteInt(-5, -5, 10);
		stream.WriteInt(10, -5, 10);
		stream.WriteInt(int.MinValue, int.MinValue, int.MaxValue);
		stream.WriteInt(int.MaxValue, int.MinValue, int.MaxValue);
		stream.WriteInt(7, 7, 7);
		stream.WriteFloat(0f, 0f, 1f, 0.05f);
		stream.WriteFloat(1f, 0f, 1f, 0.05f);
		stream.WritePosition(new Vector2(-ValueCodec.PositionLimit, ValueCodec.PositionLimit));
		// Position counts bits: the two full-range int writes take 32 each (the 64), the two
		// -5..10 ints and two 0..1 floats take their BitCounter widths, and the position takes
		// SizeTable.PositionSize().
		Assert.Equal(BitCounter.IntBits(-5, 10) * 2 + 64 + 0 + BitCounter.FloatBits(0f, 1f, 0.05f) * 2 + SizeTable.PositionSize(), stream.Position);
		Assert.Throws<ArgumentOutOfRangeException>(() => stream.WriteInt(11, -5, 10));
		Assert.Throws<ArgumentOutOfRangeException>(() => stream.WriteInt(-6, -5, 10));

		var reader = new StateStream(stream.ToArray());
		Assert.Equal(-5, reader.ReadInt(-5, 10));
		Assert.Equal(10, reader.ReadInt(-5, 10));
		Assert.Equal(int.MinValue, reader.ReadInt(int.MinValue, int.MaxValue));
		Assert.Equal(int.MaxValue, reader.ReadInt(int.MinValue, int.MaxValue));
		Assert.Equal(7, reader.ReadInt(7, 7));
		Assert.Equal(0f, reader.ReadFloat(0f, 1f, 0.05f));
		Assert.Equal(1f, reader.ReadFloat(0f, 1f, 0.05f));
		Assert.Equal(new Vector2(-ValueCodec.PositionLimit, ValueCodec.PositionLimit), reader.ReadPosition());

		// Bit widths come from the number of values in the range: 0..20 holds 21 values and needs
		// 5 bits, 0..3 holds 4 and needs 2; 0..1 in steps of 0.05 gives 21 steps (5 bits), in
		// steps of 0.1 gives 11 (4 bits).
		Assert.Equal(5, BitCounter.IntBits(0, 20));
		Assert.Equal(2, BitCounter.IntBits(0, 3));
		Assert.Equal(5, BitCounter.FloatBits(0f, 1f, 0.05f));
		Assert.Equal(4, BitCounter.FloatBits(0f, 1f, 0.1f));
	}

	[Fact]
	public void NegativeIdsAndQuantizationStayWithinPrecision()
	{
		var stream = new StateStream();
		// The ends of the id range, -1 and IdMax, must both survive.
		stream.WriteId(-1);
		stream.WriteId(ValueCodec.IdMax);
		stream.WriteInt(-1);
		stream.WriteFloat(0.37f, 0f, 1f, 0.05f);
		stream.WriteFloat(1.7f, 0f, 1f, 0.1f);
		stream.WriteAngle(-30f);
		stream.WriteDirection(new Vector2(0.123f, -0.987f));
		stream.WriteVector2(new Vector2(-33.3333f, 0.004f));

		var reader = new StateStream(stream.ToArray());
		Assert.Equal(-1, reader.ReadId());
		Assert.Equal(ValueCodec.IdMax, reader.ReadId());
		Assert.Equal(-1, reader.ReadInt());
		// Half a 0.05 step, 0.025, is the most a quantized float may move.
		Assert.InRange(reader.ReadFloat(0f, 1f, 0.05f), 0.37f - 0.025f, 0.37f + 0.025f);
		Assert.Equal(1f, reader.ReadFloat(0f, 1f, 0.1f));
		// -30 comes back near 330, so angles are wrapped into 0..360 before being quantized.
		Assert.InRange(reader.ReadAngle(), 330f - 1f / 256f, 330f + 1f / 256f);
		Vector2 direction = reader.ReadDirection();
		Assert.InRange(direction.x, 0.123f - 1f / 256f, 0.123f + 1f / 256f);
		Assert.InRange(direction.y, -0.987f - 1f / 256f, -0.987f + 1f / 256f);
		Vector2 velocity = reader.ReadVector2();
		Assert.InRange(velocity.x, -33.3333f - 1f / 256f, -33.3333f + 1f / 256f);
		Assert.InRange(velocity.y, 0.004f - 1f / 256f, 0.004f + 1f / 256f);
	}

	[Fact]
	public void EntityRecordRoundTripsWithAndWithoutPayload()
	{
		var withPayload = new EntityRecord { EntityId = 3, PayloadKind = FightEventType.BigHurtMoment, Payload = new HurtInfo { amount = 25, normal = new Vector2(0f, 1f), point = new Vector2(-2f, 1.5f) } };
		var without = new EntityRecord { EntityId = -1, PayloadKind = FightEventType.DieMoment };
		var stream = new StateStream();
		withPayload.Write(stream);
		without.Write(stream);
		Assert.Equal(withPayload.GetSize() + without.GetSize(), stream.Position);
		// With no payload, the record's size is only the id plus the 5 bits of a 0..20 kind, so no
		// payload bits are written.
		Assert.Equal(SizeTable.IdSize() + BitCounter.IntBits(0, 20), without.GetSize());

		var reader = new StateStream(stream.ToArray());
		var first = default(EntityRecord);
		first.Read(reader);
		var second = default(EntityRecord);
		second.Read(reader);
		AssertFieldsEqual(withPayload, first);
		Assert.Equal(-1, second.EntityId);
		Assert.Equal(FightEventType.DieMoment, second.PayloadKind);
		// A record written without a payload reads back with Payload null, not a default payload.
		Assert.Null(second.Payload);
		Assert.Equal(stream.Position, reader.Position);
	}
}

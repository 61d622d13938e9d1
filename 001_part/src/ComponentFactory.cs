/*
 * Maps a fight event kind to a new, empty payload object for Read to fill, with several kinds
 * sharing one payload type and the bodiless kinds getting null.
 */
using System;

public static class ComponentFactory
{
	/// <summary>
	/// The empty payload that a fight event of this kind carries, to be filled by Read; null for
	/// the kinds without a body.
	/// </summary>
	public static ISerializable CreatePayload(FightEventType kind)
	{
		switch (kind)
		{
		case FightEventType.Bounce:
			return new BounceInfo();
		case FightEventType.WeaponContact:
			return new WeaponContactInfo();
		// Three hurt kinds and two moment kinds share the HurtInfo body.
		case FightEventType.SmallHurt:
		case FightEventType.ContinuousHurt:
		case FightEventType.BigHurt:
		case FightEventType.StepDownMoment:
		case FightEventType.BigHurtMoment:
			return new HurtInfo();
		case FightEventType.SilentHurt:
		case FightEventType.Heal:
		case FightEventType.StReduction:
		case FightEventType.TongQianChange:
			return new ActionResultInfo();
		case FightEventType.AddBuff:
			return new AddBuffInfo();
		case FightEventType.RemoveBuff:
			return new RemoveBuffInfo();
		case FightEventType.CreateProp:
			return new CreatePropInfo();
		case FightEventType.DestroyProp:
			return new DestroyPropInfo();
		case FightEventType.ChangeProp:
			return new ChangePropInfo();
		case FightEventType.EntityEvent:
			return new EntityEventInfo();
		// These four kinds carry no body, so null means there is nothing to read.
		case FightEventType.ActionSa:
		case FightEventType.ActionUltMoment:
		case FightEventType.HitDownMoment:
		case FightEventType.DieMoment:
			return null;
		// _End or any unlisted value throws, so an unknown kind is never mistaken for a bodiless
		// one.
		default:
			throw new ArgumentOutOfRangeException(nameof(kind), kind, null);
		}
	}
}

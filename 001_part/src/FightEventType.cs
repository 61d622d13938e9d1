/// <summary>
/// Kind of a recorded fight event (EntityRecord.PayloadKind); written in 0..20, so EntityEvent is
/// the last value on the wire.
/// </summary>
public enum FightEventType
{
	Bounce,
	WeaponContact,
	ActionSa,
	SmallHurt,
	SilentHurt,
	ContinuousHurt,
	Heal,
	StReduction,
	TongQianChange,
	BigHurt,
	AddBuff,
	RemoveBuff,
	CreateProp,
	DestroyProp,
	ChangeProp,
	DieMoment,
	HitDownMoment,
	StepDownMoment,
	BigHurtMoment,
	ActionUltMoment,
	// an event of a synced entity (EntityEventInfo), applied where it is raised and on the clients
	EntityEvent,
	_End
}

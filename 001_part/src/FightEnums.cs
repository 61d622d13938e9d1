/// <summary>
/// Kinds of hurt that a mover takes (first argument of IMover.ApplyHit). Heal, StReduction and
/// TongQianChange are changes of health, stamina and coins that travel the same way.
/// </summary>
public enum HurtType
{
	Normal,
	SmallHurt,
	SilentHurt,
	ContinuousHurt,
	WeaponBigHurt,
	OtherBigHurt,
	StepDown,
	Heal,
	StReduction,
	TongQianChange
}

/// <summary>
/// The synced entities a fighter launches; the value is the entity's slot index
/// (CountdownHitAction counts arrows at slot 0, ChainHitAction coins at slot 17).
/// </summary>
public enum LaunchType
{
	Arrow = 0,
	ArmorArrow = 1,
	ArrowLightning = 2,
	Mine = 3,
	Missile = 4,
	SwordRing = 5,
	SwingWeapon = 6,
	GroundEnemy = 7,
	ThrownWeapon = 8,
	RagdollPart = 9,
	Tower = 10,
	DamageAura = 11,
	PoisonCloud = 12,
	ShrinkingHazard = 13,
	TongQian = 17
}

/// <summary>
/// Layer indices of the game's colliders (GameObject.layer). The masks in the code use bit 8 for
/// fighter bodies (256) and bit 0 for Default.
/// </summary>
public enum PhysicsLayer
{
	Default = 0,
	GetChangeAndBuff = 8,
	WeaponHeadCollider = 9,
	Ground = 10,
	Hud = 11,
	WeaponGripCollider = 14,
	Prop1 = 15,
	Prop0 = 18
}

/// <summary>
/// Side of a player or fighter: left is the host side (fighters 0 and 1), right the client side
/// (fighters 2 and 3).
/// </summary>
public enum PlayerTeam
{
	Left,
	Right
}

using UnityEngine;

// Fight look settings shared by all fighters (one instance).
public class FightSettings
{
	public static FightSettings Instance { get; } = new FightSettings();

	// Weapon tint of the white (left) and the black (right) side.
	public Color FightWhiteWeaponColor = Color.white;

	public Color FightBlackWeaponColor = new Color(0.2f, 0.2f, 0.2f, 1f);
}

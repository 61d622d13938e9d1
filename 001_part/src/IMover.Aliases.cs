using UnityEngine;

/// <summary>
/// Other spellings of the IMover members, used by the callers on any mover (fighter or entity).
/// </summary>
public static class MoverAliases
{
	public static void sq(this IMover mover, HurtType kind, int amount, Vector2 point, Vector2 normal) => mover.ApplyHit(kind, amount, point, normal);

	public static void AddHurt(this IMover mover, HurtType kind, int amount, Vector2 point, Vector2 normal) => mover.ApplyHit(kind, amount, point, normal);

	public static void ApplyHurt(this IMover mover, HurtType kind, int amount, Vector2 point, Vector2 normal) => mover.ApplyHit(kind, amount, point, normal);

	public static void sz(this IMover mover, HitType kind, float duration, ISerializable data = null) => mover.ApplyStatus(kind, duration, data);

	public static void ReceiveHit(this IMover mover, HitType kind, float duration, ISerializable data = null) => mover.ApplyStatus(kind, duration, data);

	public static void ApplyHit(this IMover mover, HitType kind, float duration, ISerializable data = null) => mover.ApplyStatus(kind, duration, data);

	public static PlayerTeam sy(this IMover mover) => mover.GetTeam();
}

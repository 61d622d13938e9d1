/// <summary>
/// Part of a fighter's body (ragdoll parts, arrow hits); written in 0..3.
/// </summary>
public enum BodyPart
{
	Hat,
	Head,
	Body,
	_End
}

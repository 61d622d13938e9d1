// Sent to the analytics by name (ToString), hence the lower-case members.
public enum Gender
{
	male,
	female
}

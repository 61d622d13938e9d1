using UnityEngine;

/// <summary>
/// Spins the weapon's visual around its z axis; the mode sets the speed (one more turn per second
/// for each step up to Crazy).
/// </summary>
public class Spinner : MonoBehaviour
{
	public enum SpinMode
	{
		Rotating,
		Double,
		Triple,
		Quadruple,
		Quintuple,
		Crazy
	}

	public SpinMode mode;

	private float angle;

	/// <summary>
	/// Starts the spin again from angle zero.
	/// </summary>
	public void Restart()
	{
		this.angle = 0f;
		base.transform.localRotation = Quaternion.identity;
	}

	private void Update()
	{
		this.angle = Mathf.Repeat(this.angle + (float)(this.mode + 1) * 360f * EffectCategory.GetDeltaTime(), 360f);
		base.transform.localRotation = Quaternion.Euler(0f, 0f, this.angle);
	}
}

using UnityEngine;

/// <summary>
/// Measures the movement of a body from one simulation step to the next: the velocity it really
/// moved with (CurrVel) and its speed, sampled once per step from its position.
/// </summary>
public class MovementProperty
{
	private Vector2 lastPosition;

	private Vector2 velocity;

	private bool hasPosition;

	public Vector2 CurrVel
	{
		get { return this.velocity; }
	}

	public float speed
	{
		get { return this.velocity.magnitude; }
	}

	/// <summary>
	/// Takes this step's position; the velocity is the distance from the last one over one step.
	/// </summary>
	public void Sample(Vector2 position)
	{
		if (!this.hasPosition)
		{
			this.Reset(position);
			return;
		}
		this.velocity = (position - this.lastPosition) / EffectCategory.GetFixedDeltaTime();
		this.lastPosition = position;
	}

	/// <summary>
	/// Starts over at a position, at rest.
	/// </summary>
	public void Reset(Vector2 position)
	{
		this.lastPosition = position;
		this.velocity = Vector2.zero;
		this.hasPosition = true;
	}

	/// <summary>
	/// Puts back a captured velocity and position.
	/// </summary>
	public void Restore(Vector2 velocity, Vector2 position)
	{
		this.velocity = velocity;
		this.lastPosition = position;
		this.hasPosition = true;
	}
}

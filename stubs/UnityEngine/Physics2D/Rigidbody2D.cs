// Stand-in for the Unity engine's Rigidbody2D and its enums, written from the game's calls.
using System;

namespace UnityEngine
{
	public enum RigidbodyType2D
	{
		Dynamic = 0,
		Kinematic = 1,
		Static = 2
	}

	public enum ForceMode2D
	{
		Force = 0,
		Impulse = 1
	}

	[Flags]
	public enum RigidbodyConstraints2D
	{
		None = 0,
		FreezePositionX = 1,
		FreezePositionY = 2,
		FreezeRotation = 4,
		FreezePosition = 3,
		FreezeAll = 7
	}

	public class Rigidbody2D : Component
	{
		public Vector2 velocity;
		public float angularVelocity;
		public float gravityScale = 1f;
		public float mass = 1f;
		public float drag;
		public float angularDrag = 0.05f;
		public RigidbodyType2D bodyType;
		public bool simulated = true;
		public RigidbodyConstraints2D constraints;
		private Vector2 force;

		public bool isKinematic
		{
			get { return this.bodyType == RigidbodyType2D.Kinematic; }
			set { this.bodyType = value ? RigidbodyType2D.Kinematic : RigidbodyType2D.Dynamic; }
		}

		public bool freezeRotation
		{
			get { return (this.constraints & RigidbodyConstraints2D.FreezeRotation) != 0; }
			set { this.constraints = value ? this.constraints | RigidbodyConstraints2D.FreezeRotation : this.constraints & ~RigidbodyConstraints2D.FreezeRotation; }
		}

		public Vector2 position
		{
			get { return this.transform.position; }
			set { this.transform.position = new Vector3(value.x, value.y, this.transform.position.z); }
		}

		public float rotation
		{
			get { return this.transform.eulerAngles.z; }
			set
			{
				Vector3 e = this.transform.eulerAngles;
				this.transform.eulerAngles = new Vector3(e.x, e.y, value);
			}
		}

		internal override void OnEngineAdded()
		{
			if (!Physics2D.bodies.Contains(this))
			{
				Physics2D.bodies.Add(this);
			}
		}

		internal override void OnEngineRemoved()
		{
			Physics2D.bodies.Remove(this);
		}

		public void AddForce(Vector2 force, ForceMode2D mode = ForceMode2D.Force)
		{
			if (this.bodyType != RigidbodyType2D.Dynamic)
			{
				return;
			}
			if (mode == ForceMode2D.Impulse)
			{
				this.velocity += force * (1f / this.mass);
			}
			else
			{
				this.force += force;
			}
		}

		/// <summary>One step: forces and gravity (dynamic only), drag, constraints, then the move.</summary>
		internal void Integrate(float dt)
		{
			if (this.bodyType == RigidbodyType2D.Static)
			{
				return;
			}
			if (this.bodyType == RigidbodyType2D.Dynamic)
			{
				this.velocity += (Physics2D.gravity * this.gravityScale + this.force * (1f / this.mass)) * dt;
				this.velocity *= 1f / (1f + dt * this.drag);
				this.angularVelocity *= 1f / (1f + dt * this.angularDrag);
			}
			this.force = Vector2.zero;
			if ((this.constraints & RigidbodyConstraints2D.FreezePositionX) != 0)
			{
				this.velocity.x = 0f;
			}
			if ((this.constraints & RigidbodyConstraints2D.FreezePositionY) != 0)
			{
				this.velocity.y = 0f;
			}
			if (this.freezeRotation)
			{
				this.angularVelocity = 0f;
			}
			if (this.velocity.x != 0f || this.velocity.y != 0f)
			{
				this.position = this.position + this.velocity * dt;
			}
			if (this.angularVelocity != 0f)
			{
				this.rotation = this.rotation + this.angularVelocity * dt;
			}
		}
	}
}

// Stand-in for the Unity engine's 2D colliders (Collider2D, Box, Circle, Polygon, Capsule, HingeJoint2D), written from the game's calls.
using System.Collections.Generic;

namespace UnityEngine
{
	public enum CapsuleDirection2D
	{
		Vertical = 0
	}

	public abstract class Collider2D : Behaviour
	{
		public bool isTrigger;
		public Vector2 offset;
		internal int physicsId;

		public Rigidbody2D attachedRigidbody
		{
			get { return this.GetComponentInParent<Rigidbody2D>(); }
		}

		public Bounds bounds
		{
			get
			{
				Geometry.Shape s = this.Shape();
				Vector2 min = new Vector2(float.MaxValue, float.MaxValue);
				Vector2 max = new Vector2(float.MinValue, float.MinValue);
				foreach (Vector2 p in s.pts)
				{
					min = new Vector2(System.Math.Min(min.x, p.x - s.radius), System.Math.Min(min.y, p.y - s.radius));
					max = new Vector2(System.Math.Max(max.x, p.x + s.radius), System.Math.Max(max.y, p.y + s.radius));
				}
				Vector2 c = (min + max) * 0.5f;
				return new Bounds(new Vector3(c.x, c.y, this.transform.position.z), new Vector3(max.x - min.x, max.y - min.y, 0f));
			}
		}

		internal override void OnEngineAdded()
		{
			this.physicsId = Physics2D.NewId();
			if (!Physics2D.colliders.Contains(this))
			{
				Physics2D.colliders.Add(this);
			}
		}

		internal override void OnEngineRemoved()
		{
			Physics2D.colliders.Remove(this);
		}

		/// <summary>Takes part in the simulation: enabled, object active, body (if any) simulated.</summary>
		internal bool IsLive()
		{
			if (!this.enabled || !this.gameObject.activeInHierarchy)
			{
				return false;
			}
			Rigidbody2D rb = this.attachedRigidbody;
			return rb == null || rb.simulated;
		}

		internal abstract Geometry.Shape Shape();

		internal Vector2[] World(Vector2[] local)
		{
			Vector2[] w = new Vector2[local.Length];
			for (int i = 0; i < local.Length; i++)
			{
				w[i] = Geometry.ToWorld(this.transform, local[i] + this.offset);
			}
			return w;
		}

		public int OverlapCollider(ContactFilter2D contactFilter, Collider2D[] results)
		{
			int mask = contactFilter.useLayerMask ? contactFilter.layerMask.value : Physics2D.AllLayers;
			List<Collider2D> found = Physics2D.Overlapping(this.Shape(), mask, contactFilter.useTriggers, this);
			Rigidbody2D own = this.attachedRigidbody;
			if (own != null)
			{
				found.RemoveAll(c => c.attachedRigidbody == own);
			}
			return Physics2D.Fill(found, results);
		}

	}

	public class BoxCollider2D : Collider2D
	{
		public Vector2 size = new Vector2(1f, 1f);
		public float edgeRadius;

		internal override Geometry.Shape Shape()
		{
			Vector2 h = this.size * 0.5f;
			return new Geometry.Shape { pts = this.World(new Vector2[] { new Vector2(-h.x, -h.y), new Vector2(h.x, -h.y), new Vector2(h.x, h.y), new Vector2(-h.x, h.y) }), radius = this.edgeRadius * Geometry.Scale(this.transform, this.offset) };
		}
	}

	public class CircleCollider2D : Collider2D
	{
		public float radius = 0.5f;

		internal override Geometry.Shape Shape()
		{
			return new Geometry.Shape { pts = this.World(new Vector2[] { Vector2.zero }), radius = this.radius * Geometry.Scale(this.transform, this.offset) };
		}
	}

	public class PolygonCollider2D : Collider2D
	{
		public Vector2[] points = new Vector2[] { new Vector2(-0.5f, -0.5f), new Vector2(0.5f, -0.5f), new Vector2(0.5f, 0.5f), new Vector2(-0.5f, 0.5f) };

		/// <summary>
		/// These points go to the convex separating-axis test in Geometry. A concave outline is not
		/// split into convex parts as Unity does; it is tested as if it were convex.
		/// </summary>
		internal override Geometry.Shape Shape()
		{
			Vector2[] p = this.points != null && this.points.Length > 0 ? this.points : new Vector2[] { Vector2.zero };
			return new Geometry.Shape { pts = this.World(p), radius = 0f };
		}
	}

	public class CapsuleCollider2D : Collider2D
	{
		public Vector2 size = new Vector2(0.5f, 1f);
		public CapsuleDirection2D direction;

		internal override Geometry.Shape Shape()
		{
			bool vertical = this.direction == CapsuleDirection2D.Vertical;
			float r = (vertical ? this.size.x : this.size.y) * 0.5f;
			float h = System.Math.Max(0f, (vertical ? this.size.y : this.size.x) * 0.5f - r);
			Vector2 axis = vertical ? new Vector2(0f, h) : new Vector2(h, 0f);
			return new Geometry.Shape { pts = this.World(new Vector2[] { -axis, axis }), radius = r * Geometry.Scale(this.transform, this.offset) };
		}
	}

	/// <summary>
	/// This class holds only fields and constrains nothing. Physics2D reads it only to skip
	/// collisions between the joined bodies, whereas Unity's hinge pins the bodies to a shared
	/// anchor.
	/// </summary>
	public class HingeJoint2D : Behaviour
	{
		public Rigidbody2D connectedBody;
		public bool enableCollision;
	}
}

// Stand-in for the Unity engine's 2D contact types (ContactFilter2D, ContactPoint2D, Collision2D, RaycastHit2D), written from the game's calls.
namespace UnityEngine
{
	public struct ContactFilter2D
	{
		public bool useTriggers;
		public bool useLayerMask;
		public LayerMask layerMask;

		public void SetLayerMask(LayerMask layerMask)
		{
			this.layerMask = layerMask;
			this.useLayerMask = true;
		}
	}

	public struct ContactPoint2D
	{
		private Vector2 m_Point;
		private Vector2 m_Normal;

		internal ContactPoint2D(Vector2 point, Vector2 normal)
		{
			this.m_Point = point;
			this.m_Normal = normal;
		}

		public Vector2 point { get { return this.m_Point; } }
		public Vector2 normal { get { return this.m_Normal; } }
	}

	/// <summary>What a receiver gets in OnCollision*2D: collider is the other one, otherCollider its own.</summary>
	public class Collision2D
	{
		/// <summary>
		/// Physics2D fills this with one point per touching pair, or with none on exit, whereas
		/// Unity can report two points for a pair.
		/// </summary>
		internal ContactPoint2D[] contactList = new ContactPoint2D[0];

		internal Collision2D(Collider2D collider, Collider2D otherCollider, Vector2 relativeVelocity)
		{
			this.collider = collider;
			this.otherCollider = otherCollider;
			this.relativeVelocity = relativeVelocity;
		}

		public Collider2D collider { get; private set; }
		public Collider2D otherCollider { get; private set; }
		public Vector2 relativeVelocity { get; private set; }
		public Rigidbody2D rigidbody { get { return this.collider.attachedRigidbody; } }

		public ContactPoint2D[] contacts
		{
			get { return (ContactPoint2D[])this.contactList.Clone(); }
			internal set { this.contactList = value; }
		}

		public int GetContacts(ContactPoint2D[] contacts)
		{
			int n = System.Math.Min(contacts.Length, this.contactList.Length);
			System.Array.Copy(this.contactList, contacts, n);
			return n;
		}
	}

	public struct RaycastHit2D
	{
		private Collider2D m_Collider;
		private float m_Fraction;

		internal RaycastHit2D(Collider2D collider, float fraction)
		{
			this.m_Collider = collider;
			this.m_Fraction = fraction;
		}

		public Collider2D collider { get { return this.m_Collider; } }
		public float fraction { get { return this.m_Fraction; } }
	}
}

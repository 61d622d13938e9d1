// Stand-in for the Unity engine's 2D physics world (Physics2D static: simulation, contacts, queries), written from the game's calls.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Physics2D
	{
		public const int DefaultRaycastLayers = -5;
		public const int AllLayers = -1;
		public static Vector2 gravity = new Vector2(0f, -9.81f);
		public static bool queriesHitTriggers = true;

		internal static readonly List<Rigidbody2D> bodies = new List<Rigidbody2D>();
		internal static readonly List<Collider2D> colliders = new List<Collider2D>();
		static readonly HashSet<long> ignoredPairs = new HashSet<long>();
		/// <summary>
		/// Every entry starts with all bits set, so every layer pair collides. Unity's layer
		/// collision matrix from project settings is not read, and no member here clears a bit.
		/// </summary>
		static readonly int[] layerMatrix = NewMatrix();
		static Dictionary<long, Pair> contacts = new Dictionary<long, Pair>();
		static int nextId = 1;

		static Physics2D()
		{
			PlayerLoop.AddResetHook(ResetState);
		}

		sealed class Pair
		{
			public Collider2D a, b;
			public bool trigger;
			public Vector2 normal, point, relVel;
		}

		static int[] NewMatrix()
		{
			int[] m = new int[32];
			for (int i = 0; i < 32; i++)
			{
				m[i] = -1;
			}
			return m;
		}

		/// <summary>Host side: forget every body, collider, ignore rule and contact (hooked into PlayerLoop.Reset).</summary>
		public static void ResetState()
		{
			bodies.Clear();
			colliders.Clear();
			ignoredPairs.Clear();
			contacts.Clear();
			Array.Copy(NewMatrix(), layerMatrix, 32);
			gravity = new Vector2(0f, -9.81f);
			queriesHitTriggers = true;
		}

		internal static int NewId()
		{
			return nextId++;
		}

		static long Key(Collider2D a, Collider2D b)
		{
			int x = Math.Min(a.physicsId, b.physicsId);
			int y = Math.Max(a.physicsId, b.physicsId);
			return ((long)x << 32) | (uint)y;
		}

		public static void IgnoreCollision(Collider2D collider1, Collider2D collider2, bool ignore = true)
		{
			long k = Key(collider1, collider2);
			if (ignore)
			{
				ignoredPairs.Add(k);
			}
			else
			{
				ignoredPairs.Remove(k);
			}
		}

		public static bool GetIgnoreLayerCollision(int layer1, int layer2)
		{
			return (layerMatrix[layer1] & (1 << layer2)) == 0;
		}

		/// <summary>Moves the bodies by one step, resolves solid contacts and sends the trigger and collision messages.</summary>
		public static bool Simulate(float step)
		{
			foreach (Rigidbody2D rb in bodies.ToArray())
			{
				if (rb != null && rb.simulated && rb.gameObject.activeInHierarchy)
				{
					rb.Integrate(step);
				}
			}
			Collider2D[] live = colliders.FindAll(c => c != null && c.IsLive()).ToArray();
			Rigidbody2D[] owners = Array.ConvertAll(live, c => c.attachedRigidbody);
			Dictionary<long, Pair> now = new Dictionary<long, Pair>();
			for (int i = 0; i < live.Length; i++)
			{
				for (int j = i + 1; j < live.Length; j++)
				{
					Collider2D a = live[i];
					Collider2D b = live[j];
					Rigidbody2D ra = owners[i];
					Rigidbody2D rb = owners[j];
					if ((ra == null && rb == null) || (ra != null && ra == rb) || ignoredPairs.Contains(Key(a, b)) || Jointed(ra, rb) || Jointed(rb, ra) || GetIgnoreLayerCollision(a.gameObject.layer, b.gameObject.layer))
					{
						continue;
					}
					bool trigger = a.isTrigger || b.isTrigger;
					if (!trigger && !IsDynamic(ra) && !IsDynamic(rb))
					{
						continue;
					}
					Vector2 n, p;
					float depth;
					if (!Geometry.Overlap(a.Shape(), b.Shape(), out n, out depth, out p))
					{
						continue;
					}
					Pair pair = new Pair { a = a, b = b, trigger = trigger, normal = n, point = p, relVel = Vel(rb) - Vel(ra) };
					if (!trigger)
					{
						Resolve(ra, rb, n, depth);
					}
					now[Key(a, b)] = pair;
				}
			}
			Dictionary<long, Pair> before = contacts;
			contacts = now;
			foreach (KeyValuePair<long, Pair> kv in now)
			{
				Pair old;
				bool stay = before.TryGetValue(kv.Key, out old) && old.trigger == kv.Value.trigger;
				Notify(kv.Value, stay ? "Stay2D" : "Enter2D", true);
			}
			foreach (KeyValuePair<long, Pair> kv in before)
			{
				if (!now.ContainsKey(kv.Key))
				{
					Notify(kv.Value, "Exit2D", false);
				}
			}
			return true;
		}

		// Bodies joined by a joint do not collide unless the joint enables it.
		static bool Jointed(Rigidbody2D a, Rigidbody2D b)
		{
			HingeJoint2D joint = a != null && b != null ? a.GetComponent<HingeJoint2D>() : null;
			return joint != null && joint.enabled && !joint.enableCollision && joint.connectedBody == b;
		}

		static bool IsDynamic(Rigidbody2D rb)
		{
			return rb != null && rb.bodyType == RigidbodyType2D.Dynamic;
		}

		static Vector2 Vel(Rigidbody2D rb)
		{
			return rb != null ? rb.velocity : Vector2.zero;
		}

		/// <summary>
		/// This response is much simpler than Unity's solver. The overlap is split by inverse mass
		/// and only the approaching normal velocity is removed, with no restitution, friction,
		/// rotation or repeated solver iterations.
		/// </summary>
		static void Resolve(Rigidbody2D ra, Rigidbody2D rb, Vector2 n, float depth)
		{
			float ia = IsDynamic(ra) ? 1f / Math.Max(ra.mass, 0.0001f) : 0f;
			float ib = IsDynamic(rb) ? 1f / Math.Max(rb.mass, 0.0001f) : 0f;
			float sum = ia + ib;
			if (sum <= 0f)
			{
				return;
			}
			if (ia > 0f)
			{
				ra.position = ra.position - n * (depth * ia / sum);
			}
			if (ib > 0f)
			{
				rb.position = rb.position + n * (depth * ib / sum);
			}
			Vector2 rel = Vel(rb) - Vel(ra);
			float vn = rel.x * n.x + rel.y * n.y;
			if (vn < 0f)
			{
				float j = -vn / sum;
				if (ia > 0f)
				{
					ra.velocity = ra.velocity - n * (j * ia);
				}
				if (ib > 0f)
				{
					rb.velocity = rb.velocity + n * (j * ib);
				}
			}
		}

		static void Notify(Pair pair, string phase, bool withContact)
		{
			if (pair.trigger)
			{
				Send(pair.a, "OnTrigger" + phase, pair.b);
				Send(pair.b, "OnTrigger" + phase, pair.a);
				return;
			}
			Send(pair.a, "OnCollision" + phase, MakeCollision(pair.a, pair.b, -pair.normal, pair.point, pair.relVel * -1f, withContact));
			Send(pair.b, "OnCollision" + phase, MakeCollision(pair.b, pair.a, pair.normal, pair.point, pair.relVel, withContact));
		}

		static Collision2D MakeCollision(Collider2D self, Collider2D other, Vector2 normal, Vector2 point, Vector2 relVel, bool withContact)
		{
			if (self == null || other == null)
			{
				return null;
			}
			Collision2D c = new Collision2D(other, self, relVel);
			if (withContact)
			{
				c.contacts = new ContactPoint2D[] { new ContactPoint2D(point, normal) };
			}
			return c;
		}

		static void Send(Collider2D self, string message, object arg)
		{
			if (self == null || arg == null || (arg is Object && (Object)arg == null))
			{
				return;
			}
			GameObject go = self.gameObject;
			go.SendMessage(message, arg, SendMessageOptions.DontRequireReceiver);
			Rigidbody2D rb = self.attachedRigidbody;
			if (rb != null && rb.gameObject != go)
			{
				rb.gameObject.SendMessage(message, arg, SendMessageOptions.DontRequireReceiver);
			}
		}

		internal static bool InMask(Collider2D c, int layerMask)
		{
			return (layerMask & (1 << c.gameObject.layer)) != 0;
		}

		internal static List<Collider2D> Overlapping(Geometry.Shape shape, int layerMask, bool hitTriggers, Collider2D except)
		{
			List<Collider2D> found = new List<Collider2D>();
			foreach (Collider2D c in colliders.ToArray())
			{
				if (c == null || c == except || !c.IsLive() || !InMask(c, layerMask) || (c.isTrigger && !hitTriggers))
				{
					continue;
				}
				Vector2 n, p;
				float d;
				if (Geometry.Overlap(shape, c.Shape(), out n, out d, out p))
				{
					found.Add(c);
				}
			}
			return found;
		}

		public static Collider2D[] OverlapCircleAll(Vector2 point, float radius, int layerMask = DefaultRaycastLayers)
		{
			return Overlapping(Geometry.Circle(point, radius), layerMask, queriesHitTriggers, null).ToArray();
		}

		public static int OverlapCircleNonAlloc(Vector2 point, float radius, Collider2D[] results, int layerMask = DefaultRaycastLayers)
		{
			return Fill(Overlapping(Geometry.Circle(point, radius), layerMask, queriesHitTriggers, null), results);
		}

		internal static int Fill(List<Collider2D> found, Collider2D[] results)
		{
			int n = Math.Min(found.Count, results.Length);
			for (int i = 0; i < n; i++)
			{
				results[i] = found[i];
			}
			return n;
		}

		public static RaycastHit2D[] LinecastAll(Vector2 start, Vector2 end, int layerMask = DefaultRaycastLayers)
		{
			List<RaycastHit2D> hits = new List<RaycastHit2D>();
			foreach (Collider2D c in colliders.ToArray())
			{
				if (c == null || !c.IsLive() || !InMask(c, layerMask) || (c.isTrigger && !queriesHitTriggers))
				{
					continue;
				}
				float t;
				Vector2 n;
				if (Geometry.Raycast(c.Shape(), start, end, out t, out n))
				{
					hits.Add(new RaycastHit2D(c, t));
				}
			}
			hits.Sort((x, y) => x.fraction.CompareTo(y.fraction));
			return hits.ToArray();
		}
	}
}

// Stand-in for the Unity engine's 2D collision geometry (rounded convex shapes: overlap with depth, line casts), written from the game's calls.
using System;

namespace UnityEngine
{
	internal static class Geometry
	{
		/// <summary>A convex point set grown by a radius: a circle is one point, a capsule two, a box four.</summary>
		internal struct Shape
		{
			public Vector2[] pts;
			public float radius;
		}

		internal static Shape Circle(Vector2 c, float r)
		{
			return new Shape { pts = new Vector2[] { c }, radius = r };
		}

		/// <summary>Local point of a transform to world space, walking the parents (scale, rotation, position).</summary>
		internal static Vector2 ToWorld(Transform t, Vector2 p)
		{
			Vector3 v = new Vector3(p.x, p.y, 0f);
			while (t != null)
			{
				Vector3 s = t.localScale;
				v = t.localRotation * new Vector3(v.x * s.x, v.y * s.y, v.z * s.z) + t.localPosition;
				t = t.parent;
			}
			return new Vector2(v.x, v.y);
		}

		/// <summary>World length of a local unit along x and along y (the larger one scales radii).</summary>
		internal static float Scale(Transform t, Vector2 at)
		{
			Vector2 c = ToWorld(t, at);
			float sx = (ToWorld(t, at + new Vector2(1f, 0f)) - c).magnitude;
			float sy = (ToWorld(t, at + new Vector2(0f, 1f)) - c).magnitude;
			return Math.Max(sx, sy);
		}

		static float Dot(Vector2 a, Vector2 b)
		{
			return a.x * b.x + a.y * b.y;
		}

		static Vector2 Center(Vector2[] pts)
		{
			Vector2 c = Vector2.zero;
			foreach (Vector2 p in pts)
			{
				c += p;
			}
			return c * (1f / pts.Length);
		}

		static void Project(Shape s, Vector2 axis, out float min, out float max)
		{
			min = float.MaxValue;
			max = float.MinValue;
			foreach (Vector2 p in s.pts)
			{
				float d = Dot(p, axis);
				min = Math.Min(min, d);
				max = Math.Max(max, d);
			}
			min -= s.radius;
			max += s.radius;
		}

		/// <summary>Separating-axis test; normal points from a to b, depth is the push that parts them, point is one contact point.</summary>
		internal static bool Overlap(Shape a, Shape b, out Vector2 normal, out float depth, out Vector2 point)
		{
			normal = new Vector2(0f, 1f);
			depth = float.MaxValue;
			point = Vector2.zero;
			bool rounded = a.radius > 0f || b.radius > 0f || a.pts.Length == 1 || b.pts.Length == 1;
			bool any = false;
			for (int pass = 0; pass < 3; pass++)
			{
				Shape s = pass == 1 ? b : a;
				int count = pass == 2 ? (rounded ? a.pts.Length * b.pts.Length : 0) : (s.pts.Length >= 2 ? (s.pts.Length == 2 ? 1 : s.pts.Length) : 0);
				for (int i = 0; i < count; i++)
				{
					Vector2 axis;
					if (pass == 2)
					{
						axis = b.pts[i % b.pts.Length] - a.pts[i / b.pts.Length];
					}
					else
					{
						Vector2 e = s.pts[(i + 1) % s.pts.Length] - s.pts[i];
						axis = new Vector2(-e.y, e.x);
					}
					float len = axis.magnitude;
					if (len < 1e-6f)
					{
						continue;
					}
					axis = axis * (1f / len);
					any = true;
					float amin, amax, bmin, bmax;
					Project(a, axis, out amin, out amax);
					Project(b, axis, out bmin, out bmax);
					float pushPlus = amax - bmin;
					float pushMinus = bmax - amin;
					if (pushPlus < 0f || pushMinus < 0f)
					{
						return false;
					}
					if (pushPlus < depth)
					{
						depth = pushPlus;
						normal = axis;
					}
					if (pushMinus < depth)
					{
						depth = pushMinus;
						normal = -axis;
					}
				}
			}
			if (!any)
			{
				float amin, amax, bmin, bmax;
				Project(a, normal, out amin, out amax);
				Project(b, normal, out bmin, out bmax);
				if (amax - bmin < 0f || bmax - amin < 0f)
				{
					return false;
				}
				depth = amax - bmin;
			}
			point = (Support(a, normal) + Support(b, -normal)) * 0.5f;
			return true;
		}

		static Vector2 Support(Shape s, Vector2 dir)
		{
			Vector2 best = s.pts[0];
			foreach (Vector2 p in s.pts)
			{
				if (Dot(p, dir) > Dot(best, dir))
				{
					best = p;
				}
			}
			return best + dir * s.radius;
		}

		/// <summary>First hit of the segment p0-p1 with the shape: fraction t along it and the surface normal.</summary>
		internal static bool Raycast(Shape s, Vector2 p0, Vector2 p1, out float t, out Vector2 normal)
		{
			t = 0f;
			normal = Vector2.zero;
			Vector2 d = p1 - p0;
			if (s.pts.Length == 1)
			{
				return RayCircle(s.pts[0], s.radius, p0, d, out t, out normal);
			}
			if (s.pts.Length == 2)
			{
				bool hit = false;
				t = float.MaxValue;
				Vector2 e = s.pts[1] - s.pts[0];
				Vector2 side = new Vector2(-e.y, e.x).normalized * s.radius;
				Shape body = new Shape { pts = new Vector2[] { s.pts[0] - side, s.pts[1] - side, s.pts[1] + side, s.pts[0] + side } };
				float ti;
				Vector2 ni;
				if (s.radius > 0f && RayCircle(s.pts[0], s.radius, p0, d, out ti, out ni) && ti < t)
				{
					hit = true; t = ti; normal = ni;
				}
				if (s.radius > 0f && RayCircle(s.pts[1], s.radius, p0, d, out ti, out ni) && ti < t)
				{
					hit = true; t = ti; normal = ni;
				}
				if (s.radius > 0f && RayPolygon(body.pts, p0, d, out ti, out ni) && ti < t)
				{
					hit = true; t = ti; normal = ni;
				}
				return hit;
			}
			return RayPolygon(s.pts, p0, d, out t, out normal);
		}

		static bool RayCircle(Vector2 c, float r, Vector2 p0, Vector2 d, out float t, out Vector2 normal)
		{
			t = 0f;
			normal = -d.normalized;
			Vector2 m = p0 - c;
			float cc = Dot(m, m) - r * r;
			if (cc <= 0f)
			{
				return true;
			}
			float a = Dot(d, d);
			float b = Dot(m, d);
			float disc = b * b - a * cc;
			if (a <= 0f || disc < 0f)
			{
				return false;
			}
			t = (-b - (float)Math.Sqrt(disc)) / a;
			if (t < 0f || t > 1f)
			{
				return false;
			}
			normal = (p0 + d * t - c).normalized;
			return true;
		}

		static bool RayPolygon(Vector2[] pts, Vector2 p0, Vector2 d, out float t, out Vector2 normal)
		{
			Vector2 c = Center(pts);
			float enter = 0f;
			float leave = 1f;
			t = 0f;
			normal = -d.normalized;
			for (int i = 0; i < pts.Length; i++)
			{
				Vector2 a = pts[i];
				Vector2 e = pts[(i + 1) % pts.Length] - a;
				Vector2 n = new Vector2(e.y, -e.x).normalized;
				if (Dot(n, a - c) < 0f)
				{
					n = -n;
				}
				float num = Dot(n, p0 - a);
				float den = Dot(n, d);
				if (Math.Abs(den) < 1e-9f)
				{
					if (num > 0f)
					{
						return false;
					}
					continue;
				}
				float ti = -num / den;
				if (den < 0f)
				{
					if (ti > enter)
					{
						enter = ti;
						normal = n;
					}
				}
				else
				{
					leave = Math.Min(leave, ti);
				}
				if (enter > leave)
				{
					return false;
				}
			}
			t = enter;
			return true;
		}
	}
}

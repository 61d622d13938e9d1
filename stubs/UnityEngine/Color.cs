// Stand-in for the Unity engine's Color, Color32, Bounds and Rect, written from the game's calls.
using System;
using System.Globalization;

namespace UnityEngine
{
	public struct Color : IEquatable<Color>
	{
		public float r;
		public float g;
		public float b;
		public float a;

		public Color(float r, float g, float b, float a)
		{
			this.r = r;
			this.g = g;
			this.b = b;
			this.a = a;
		}

		public static Color white => new Color(1f, 1f, 1f, 1f);
		public static Color black => new Color(0f, 0f, 0f, 1f);
		public static Color red => new Color(1f, 0f, 0f, 1f);
		public static Color green => new Color(0f, 1f, 0f, 1f);
		public static Color blue => new Color(0f, 0f, 1f, 1f);
		public static Color yellow => new Color(1f, 0.921568632f, 0.0156862754f, 1f);
		public static Color cyan => new Color(0f, 1f, 1f, 1f);
		public static Color gray => new Color(0.5f, 0.5f, 0.5f, 1f);
		public static implicit operator Vector4(Color c) => new Vector4(c.r, c.g, c.b, c.a);
		public static implicit operator Color(Vector4 v) => new Color(v.x, v.y, v.z, v.w);

		/// <summary>
		/// This stub compares components with ==, so a color with a NaN component never equals
		/// itself. Unity compares them with float.Equals, where NaN equals NaN.
		/// </summary>
		public bool Equals(Color other) => this.r == other.r && this.g == other.g && this.b == other.b && this.a == other.a;
		public override bool Equals(object other) => other is Color c && this.Equals(c);
		public override int GetHashCode() => ((Vector4)this).GetHashCode();

		public override string ToString()
		{
			return string.Format(CultureInfo.InvariantCulture, "RGBA({0:F3}, {1:F3}, {2:F3}, {3:F3})", this.r, this.g, this.b, this.a);
		}
	}

	public struct Color32 : IEquatable<Color32>
	{
		public byte r;
		public byte g;
		public byte b;
		public byte a;

		public Color32(byte r, byte g, byte b, byte a)
		{
			this.r = r;
			this.g = g;
			this.b = b;
			this.a = a;
		}

		public static implicit operator Color(Color32 c) => new Color(c.r / 255f, c.g / 255f, c.b / 255f, c.a / 255f);

		public static implicit operator Color32(Color c)
		{
			return new Color32(Color32.ToByte(c.r), Color32.ToByte(c.g), Color32.ToByte(c.b), Color32.ToByte(c.a));
		}

		private static byte ToByte(float f)
		{
			return (byte)Math.Round(Mathf.Clamp01(f) * 255f);
		}

		public bool Equals(Color32 other) => this.r == other.r && this.g == other.g && this.b == other.b && this.a == other.a;
		public override bool Equals(object other) => other is Color32 c && this.Equals(c);
		public override int GetHashCode() => (this.r << 24) | (this.g << 16) | (this.b << 8) | this.a;

		public override string ToString()
		{
			return string.Format(CultureInfo.InvariantCulture, "RGBA({0}, {1}, {2}, {3})", this.r, this.g, this.b, this.a);
		}
	}

	public struct Bounds : IEquatable<Bounds>
	{
		private Vector3 m_Center;
		private Vector3 m_Extents;

		public Bounds(Vector3 center, Vector3 size)
		{
			this.m_Center = center;
			this.m_Extents = size * 0.5f;
		}

		public Vector3 center
		{
			get { return this.m_Center; }
			set { this.m_Center = value; }
		}

		public Vector3 size
		{
			get { return this.m_Extents * 2f; }
			set { this.m_Extents = value * 0.5f; }
		}

		public Vector3 min
		{
			get { return this.m_Center - this.m_Extents; }
			set { this.SetMinMax(value, this.max); }
		}

		public Vector3 max
		{
			get { return this.m_Center + this.m_Extents; }
			set { this.SetMinMax(this.min, value); }
		}

		public void SetMinMax(Vector3 min, Vector3 max)
		{
			this.m_Extents = (max - min) * 0.5f;
			this.m_Center = min + this.m_Extents;
		}

		public void Encapsulate(Vector3 point)
		{
			this.SetMinMax(Vector3.Min(this.min, point), Vector3.Max(this.max, point));
		}

		public void Encapsulate(Bounds bounds)
		{
			this.Encapsulate(bounds.min);
			this.Encapsulate(bounds.max);
		}

		public bool Equals(Bounds other) => this.m_Center.Equals(other.m_Center) && this.m_Extents.Equals(other.m_Extents);
		public override bool Equals(object other) => other is Bounds b && this.Equals(b);
		public override int GetHashCode() => this.m_Center.GetHashCode() ^ (this.m_Extents.GetHashCode() << 2);

		public override string ToString()
		{
			return "Center: " + this.m_Center + ", Extents: " + this.m_Extents;
		}
	}

	public struct Rect : IEquatable<Rect>
	{
		public float x;
		public float y;
		public float width;
		public float height;

		public Rect(float x, float y, float width, float height)
		{
			this.x = x;
			this.y = y;
			this.width = width;
			this.height = height;
		}

		/// <summary>
		/// This stub compares with ==, so a rect with a NaN field never equals itself. Unity's
		/// Rect.Equals uses float.Equals, where NaN equals NaN.
		/// </summary>
		public bool Equals(Rect other) => this.x == other.x && this.y == other.y && this.width == other.width && this.height == other.height;
		public override bool Equals(object other) => other is Rect r && this.Equals(r);
		public override int GetHashCode() => new Vector4(this.x, this.y, this.width, this.height).GetHashCode();

		public override string ToString()
		{
			return string.Format(CultureInfo.InvariantCulture, "(x:{0:F2}, y:{1:F2}, width:{2:F2}, height:{3:F2})", this.x, this.y, this.width, this.height);
		}
	}
}

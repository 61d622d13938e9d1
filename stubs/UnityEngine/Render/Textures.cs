// Stand-in for the Unity engine's textures, render textures, sprites and meshes (sizes and pixel arrays, a real PNG encoder), written from the game's calls.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;

namespace UnityEngine
{
	public enum FilterMode
	{
		Point = 0,
		Bilinear = 1
	}

	public enum TextureFormat
	{
		RGBA32 = 4
	}

	public enum RenderTextureFormat
	{
		ARGB32 = 0,
		Default = 7
	}

	public class Texture : Object
	{
		protected int m_Width;
		protected int m_Height;
		public FilterMode filterMode = FilterMode.Bilinear;

		public virtual int width { get { return this.m_Width; } set { this.m_Width = value; } }
		public virtual int height { get { return this.m_Height; } set { this.m_Height = value; } }
	}

	public class Texture2D : Texture
	{
		private Color[] pixels;

		/// <summary>
		/// The format and mip-chain arguments are ignored: pixels are always kept as float colours
		/// at a single level. Unity allocates the given format and, when asked, a mip chain.
		/// </summary>
		public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain)
		{
			this.m_Width = width;
			this.m_Height = height;
			this.pixels = new Color[width * height];
		}

		/// <summary>
		/// Coordinates outside the texture are dropped here. Unity clamps or repeats them according
		/// to the texture's wrap mode.
		/// </summary>
		public void SetPixel(int x, int y, Color color)
		{
			if (x >= 0 && y >= 0 && x < this.m_Width && y < this.m_Height)
			{
				this.pixels[y * this.m_Width + x] = color;
			}
		}

		/// <summary>Copies from the active render texture; nothing is drawn, so the block reads as transparent black.</summary>
		public void ReadPixels(Rect source, int destX, int destY)
		{
			for (int y = 0; y < (int)source.height; y++)
			{
				for (int x = 0; x < (int)source.width; x++)
				{
					this.SetPixel(destX + x, destY + y, new Color(0f, 0f, 0f, 0f));
				}
			}
		}

		/// <summary>RGBA 8-bit PNG of the pixels (row 0 is the bottom, as in the engine).</summary>
		public byte[] EncodeToPNG()
		{
			MemoryStream raw = new MemoryStream();
			using (ZLibStream z = new ZLibStream(raw, CompressionLevel.Optimal, true))
			{
				for (int y = this.m_Height - 1; y >= 0; y--)
				{
					z.WriteByte(0);
					for (int x = 0; x < this.m_Width; x++)
					{
						Color c = this.pixels[y * this.m_Width + x];
						z.Write(new byte[] { Byte(c.r), Byte(c.g), Byte(c.b), Byte(c.a) }, 0, 4);
					}
				}
			}
			MemoryStream png = new MemoryStream();
			png.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 }, 0, 8);
			byte[] ihdr = new byte[13];
			BigEndian(ihdr, 0, (uint)this.m_Width);
			BigEndian(ihdr, 4, (uint)this.m_Height);
			ihdr[8] = 8;
			ihdr[9] = 6;
			Chunk(png, "IHDR", ihdr);
			Chunk(png, "IDAT", raw.ToArray());
			Chunk(png, "IEND", new byte[0]);
			return png.ToArray();
		}

		static byte Byte(float v)
		{
			return (byte)Math.Clamp((int)Math.Round(v * 255f), 0, 255);
		}

		static void BigEndian(byte[] b, int at, uint v)
		{
			b[at] = (byte)(v >> 24);
			b[at + 1] = (byte)(v >> 16);
			b[at + 2] = (byte)(v >> 8);
			b[at + 3] = (byte)v;
		}

		static void Chunk(Stream s, string type, byte[] data)
		{
			byte[] head = new byte[8];
			BigEndian(head, 0, (uint)data.Length);
			for (int i = 0; i < 4; i++)
			{
				head[4 + i] = (byte)type[i];
			}
			s.Write(head, 0, 8);
			s.Write(data, 0, data.Length);
			uint crc = 0xFFFFFFFF;
			for (int i = 4; i < 8 + data.Length; i++)
			{
				crc ^= i < 8 ? head[i] : data[i - 8];
				for (int k = 0; k < 8; k++)
				{
					crc = (crc & 1) != 0 ? 0xEDB88320 ^ (crc >> 1) : crc >> 1;
				}
			}
			byte[] tail = new byte[4];
			BigEndian(tail, 0, ~crc);
			s.Write(tail, 0, 4);
		}
	}

	/// <summary>Names one buffer of a render texture (color or depth).</summary>
	public struct RenderBuffer
	{
		internal RenderTexture owner;
		internal bool depth;
	}

	public class RenderTexture : Texture
	{
		private static readonly List<RenderTexture> pool = new List<RenderTexture>();
		public static RenderTexture active;
		public int depth;
		public RenderTextureFormat format;
		public bool useMipMap;
		private bool temporaryInUse;

		static RenderTexture()
		{
			PlayerLoop.AddResetHook(ResetState);
		}

		public RenderTexture(int width, int height, int depth) : this(width, height, depth, RenderTextureFormat.Default)
		{
		}

		public RenderTexture(int width, int height, int depth, RenderTextureFormat format)
		{
			this.m_Width = width;
			this.m_Height = height;
			this.depth = depth;
			this.format = format;
		}

		public RenderBuffer colorBuffer { get { return new RenderBuffer { owner = this }; } }
		public RenderBuffer depthBuffer { get { return new RenderBuffer { owner = this, depth = true }; } }

		/// <summary>
		/// Release and DiscardContents do nothing in this stub, since no GPU memory backs the
		/// texture. In Unity they free or discard the hardware buffers.
		/// </summary>
		public void Release()
		{
		}

		public void DiscardContents()
		{
		}

		/// <summary>
		/// Pooled textures leave the pool only when ResetState clears it. Unity also frees
		/// temporaries that go unused for a few frames.
		/// </summary>
		public static RenderTexture GetTemporary(int width, int height, int depthBuffer = 0, RenderTextureFormat format = RenderTextureFormat.Default)
		{
			RenderTexture rt = pool.Find(t => !t.temporaryInUse && t.m_Width == width && t.m_Height == height && t.depth == depthBuffer && t.format == format);
			if (rt == null)
			{
				rt = new RenderTexture(width, height, depthBuffer, format);
				pool.Add(rt);
			}
			rt.temporaryInUse = true;
			return rt;
		}

		public static void ReleaseTemporary(RenderTexture temp)
		{
			if (temp != null)
			{
				temp.temporaryInUse = false;
			}
		}

		internal static void ResetState()
		{
			pool.Clear();
			active = null;
		}
	}

	public class Sprite : Object
	{
		private Texture2D m_Texture;
		private Rect m_Rect;
		private Vector2 m_Pivot;
		private float m_PixelsPerUnit = 100f;

		public Texture2D texture { get { return this.m_Texture; } }
		public Rect rect { get { return this.m_Rect; } }

		/// <summary>Local box: size in units, centre offset from the pivot.</summary>
		public Bounds bounds
		{
			get
			{
				Vector2 size = new Vector2(this.m_Rect.width, this.m_Rect.height) * (1f / this.m_PixelsPerUnit);
				Vector2 center = (new Vector2(this.m_Rect.width, this.m_Rect.height) * 0.5f - this.m_Pivot) * (1f / this.m_PixelsPerUnit);
				return new Bounds(new Vector3(center.x, center.y, 0f), new Vector3(size.x, size.y, 0f));
			}
		}
	}

	public class Mesh : Object
	{
		public Vector3[] vertices = new Vector3[0];
		public int[] triangles = new int[0];
		public Color[] colors = new Color[0];
		public Vector2[] uv = new Vector2[0];
		private bool dynamic;

		public Bounds bounds
		{
			get
			{
				if (this.vertices.Length == 0)
				{
					return new Bounds(Vector3.zero, Vector3.zero);
				}
				Vector3 min = this.vertices[0];
				Vector3 max = this.vertices[0];
				foreach (Vector3 v in this.vertices)
				{
					min = new Vector3(Math.Min(min.x, v.x), Math.Min(min.y, v.y), Math.Min(min.z, v.z));
					max = new Vector3(Math.Max(max.x, v.x), Math.Max(max.y, v.y), Math.Max(max.z, v.z));
				}
				return new Bounds((min + max) * 0.5f, max - min);
			}
		}

		public void MarkDynamic()
		{
			this.dynamic = true;
		}

		public void Clear()
		{
			this.vertices = new Vector3[0];
			this.triangles = new int[0];
			this.colors = new Color[0];
			this.uv = new Vector2[0];
		}
	}
}

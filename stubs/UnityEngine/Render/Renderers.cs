// Stand-in for the Unity engine's renderers (Renderer, SpriteRenderer, Mesh/Skinned/Line renderers, SpriteMask, TextMesh), written from the game's calls.
using System;

namespace UnityEngine
{
	public enum SpriteDrawMode
	{
		Simple = 0
	}

	public class Renderer : Component
	{
		private bool m_Enabled = true;
		private Material[] m_Materials = new Material[0];
		private bool m_Instanced;
		public int sortingOrder;
		public string sortingLayerName = "Default";

		public bool enabled { get { return this.m_Enabled; } set { this.m_Enabled = value; } }

		public Material sharedMaterial
		{
			get { return this.m_Materials.Length > 0 ? this.m_Materials[0] : null; }
			set
			{
				this.m_Instanced = false;
				if (this.m_Materials.Length == 0)
				{
					this.m_Materials = new Material[1];
				}
				this.m_Materials[0] = value;
			}
		}

		/// <summary>The renderer's own copies of its materials, made on first use (as the engine does).</summary>
		public Material material
		{
			get
			{
				this.Instance();
				return this.sharedMaterial;
			}
			set
			{
				this.sharedMaterial = value;
				this.m_Instanced = true;
			}
		}

		private void Instance()
		{
			if (this.m_Instanced)
			{
				return;
			}
			this.m_Instanced = true;
			for (int i = 0; i < this.m_Materials.Length; i++)
			{
				if (this.m_Materials[i] != null)
				{
					this.m_Materials[i] = new Material(this.m_Materials[i]);
				}
			}
		}

		public virtual Bounds bounds
		{
			get { return new Bounds(this.transform.position, Vector3.zero); }
		}

		/// <summary>World box around a local rectangle of this renderer's transform.</summary>
		internal Bounds WorldBounds(Vector2 localCenter, Vector2 localSize)
		{
			Vector2 h = localSize * 0.5f;
			Vector2 min = new Vector2(float.MaxValue, float.MaxValue);
			Vector2 max = new Vector2(float.MinValue, float.MinValue);
			for (int i = 0; i < 4; i++)
			{
				Vector2 p = Geometry.ToWorld(this.transform, localCenter + new Vector2((i & 1) == 0 ? -h.x : h.x, (i & 2) == 0 ? -h.y : h.y));
				min = new Vector2(Math.Min(min.x, p.x), Math.Min(min.y, p.y));
				max = new Vector2(Math.Max(max.x, p.x), Math.Max(max.y, p.y));
			}
			Vector2 c = (min + max) * 0.5f;
			return new Bounds(new Vector3(c.x, c.y, this.transform.position.z), new Vector3(max.x - min.x, max.y - min.y, 0f));
		}
	}

	public class SpriteRenderer : Renderer
	{
		public Sprite sprite;
		public Color color = Color.white;
		public bool flipX;
		public bool flipY;
		public SpriteDrawMode drawMode;
		public Vector2 size = new Vector2(1f, 1f);

		// A new sprite renderer draws with the engine's default sprite material.
		public SpriteRenderer()
		{
			this.sharedMaterial = new Material(Shader.Find("Sprites/Default"));
		}

		public override Bounds bounds
		{
			get
			{
				if (this.sprite == null)
				{
					return base.bounds;
				}
				Vector2 c = this.sprite.bounds.center;
				return this.WorldBounds(new Vector2(this.flipX ? -c.x : c.x, this.flipY ? -c.y : c.y), this.drawMode == SpriteDrawMode.Simple ? (Vector2)this.sprite.bounds.size : this.size);
			}
		}
	}

	public class SpriteMask : Renderer
	{
		public Sprite sprite;

		public override Bounds bounds
		{
			get { return this.sprite == null ? base.bounds : this.WorldBounds(this.sprite.bounds.center, this.sprite.bounds.size); }
		}
	}

	public class MeshFilter : Component
	{
		public Mesh sharedMesh;
	}

	public class MeshRenderer : Renderer
	{
		public override Bounds bounds
		{
			get
			{
				MeshFilter f = this.GetComponent<MeshFilter>();
				if (f == null || f.sharedMesh == null)
				{
					return base.bounds;
				}
				Bounds b = f.sharedMesh.bounds;
				// The world box is worked out in x and y only and has zero depth. Unity's renderer
				// bounds also keep the mesh's extent along z.
				return this.WorldBounds(b.center, b.size);
			}
		}
	}

	/// <summary>
	/// No bounds override here, so the box is a zero-size point at the transform's position.
	/// Unity's skinned mesh renderer reports the world box around its skinned mesh.
	/// </summary>
	public class SkinnedMeshRenderer : Renderer
	{
	}

	public class LineRenderer : Renderer
	{
		// A new line renderer draws with the engine's default material.
		public LineRenderer()
		{
			this.sharedMaterial = new Material(Shader.Find("Sprites/Default"));
		}
	}

	public class TextMesh : Component
	{
		public string text = "";
	}
}

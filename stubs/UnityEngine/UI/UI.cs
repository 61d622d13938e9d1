// Stand-in for the Unity engine's UI (UIBehaviour, Graphic, Image, RawImage, Text, CanvasScaler, BaseMeshEffect, VertexHelper), written from the game's calls.
using System;
using System.Collections.Generic;
using UnityEngine.EventSystems;

namespace UnityEngine.EventSystems
{
	public abstract class UIBehaviour : MonoBehaviour
	{
		protected virtual void OnEnable()
		{
		}

		protected virtual void OnDisable()
		{
		}

		internal bool LiveUI()
		{
			return this.enabled && this.gameObject.activeInHierarchy;
		}
	}
}

namespace UnityEngine.UI
{
	public interface ILayoutElement
	{
		float preferredWidth { get; }
	}

	public struct UIVertex
	{
		public Vector3 position;
		public Vector3 normal;
		public Vector4 tangent;
		public Color32 color;
		public Vector2 uv0;

		public static UIVertex simpleVert
		{
			get { return new UIVertex { normal = new Vector3(0f, 0f, -1f), tangent = new Vector4(1f, 0f, 0f, -1f), color = new Color32(255, 255, 255, 255) }; }
		}
	}

	/// <summary>The vertex and index lists a Graphic builds and its mesh effects change.</summary>
	public class VertexHelper : IDisposable
	{
		private readonly List<UIVertex> verts = new List<UIVertex>();
		private readonly List<int> indices = new List<int>();

		public void Clear()
		{
			this.verts.Clear();
			this.indices.Clear();
		}

		public void AddVert(Vector3 position, Color32 color, Vector2 uv0)
		{
			UIVertex v = UIVertex.simpleVert;
			v.position = position;
			v.color = color;
			v.uv0 = uv0;
			this.verts.Add(v);
		}

		public void AddTriangle(int idx0, int idx1, int idx2)
		{
			this.indices.Add(idx0);
			this.indices.Add(idx1);
			this.indices.Add(idx2);
		}

		/// <summary>
		/// Only positions, colours, first UVs and indices reach the mesh; normals and tangents are
		/// dropped. Unity's FillMesh also copies normals, tangents and the other UV channels.
		/// </summary>
		public void FillMesh(Mesh mesh)
		{
			mesh.Clear();
			mesh.vertices = this.verts.ConvertAll(v => v.position).ToArray();
			mesh.colors = this.verts.ConvertAll(v => (Color)v.color).ToArray();
			mesh.uv = this.verts.ConvertAll(v => v.uv0).ToArray();
			mesh.triangles = this.indices.ToArray();
		}

		public void Dispose()
		{
			this.Clear();
		}
	}

	/// <summary>Rebuilds dirty graphics once a frame: the quad, then the mesh effects on the same object.</summary>
	internal static class CanvasUpdate
	{
		internal static readonly List<Graphic> graphics = new List<Graphic>();

		static CanvasUpdate()
		{
			PlayerLoop.AddSystem(Tick);
		}

		static void Tick()
		{
			foreach (Graphic g in graphics.ToArray())
			{
				if (g != null && g.dirty && g.LiveUI())
				{
					g.Rebuild();
				}
			}
		}
	}

	[RequireComponent(typeof(RectTransform))]
	public abstract class Graphic : UIBehaviour
	{
		public Color color = Color.white;
		public bool raycastTarget = true;
		internal bool dirty;

		public RectTransform rectTransform { get { return this.transform as RectTransform; } }
		public virtual Texture mainTexture { get { return null; } }

		internal override void OnEngineAdded()
		{
			base.OnEngineAdded();
			this.dirty = true;
			CanvasUpdate.graphics.Add(this);
		}

		internal override void OnEngineRemoved()
		{
			base.OnEngineRemoved();
			CanvasUpdate.graphics.Remove(this);
		}

		public virtual void SetVerticesDirty()
		{
			this.dirty = true;
		}

		/// <summary>
		/// The finished vertex lists are not passed to any mesh or renderer. In Unity, a rebuild
		/// hands them to the graphic's canvas renderer.
		/// </summary>
		internal void Rebuild()
		{
			this.dirty = false;
			VertexHelper vh = new VertexHelper();
			this.OnPopulateMesh(vh);
			foreach (BaseMeshEffect effect in this.GetComponentsInChildren<BaseMeshEffect>())
			{
				if (effect.gameObject == this.gameObject && effect.enabled)
				{
					effect.ModifyMesh(vh);
				}
			}
		}

		/// <summary>One quad the size of the rect (sizeDelta, centred pivot), in this graphic's colour.</summary>
		protected virtual void OnPopulateMesh(VertexHelper vh)
		{
			vh.Clear();
			RectTransform rt = this.rectTransform;
			Vector2 size = rt != null ? rt.sizeDelta : new Vector2(100f, 100f);
			Vector2 h = size * 0.5f;
			Color32 c = this.color;
			vh.AddVert(new Vector3(-h.x, -h.y, 0f), c, new Vector2(0f, 0f));
			vh.AddVert(new Vector3(-h.x, h.y, 0f), c, new Vector2(0f, 1f));
			vh.AddVert(new Vector3(h.x, h.y, 0f), c, new Vector2(1f, 1f));
			vh.AddVert(new Vector3(h.x, -h.y, 0f), c, new Vector2(1f, 0f));
			vh.AddTriangle(0, 1, 2);
			vh.AddTriangle(2, 3, 0);
		}
	}

	public abstract class MaskableGraphic : Graphic
	{
	}

	public class Image : MaskableGraphic, ILayoutElement
	{
		public Sprite sprite;

		public override Texture mainTexture { get { return this.sprite != null ? this.sprite.texture : null; } }
		public float preferredWidth { get { return this.sprite != null ? this.sprite.rect.width : 0f; } }
	}

	public class RawImage : MaskableGraphic
	{
		public Texture texture;

		public override Texture mainTexture { get { return this.texture; } }
	}

	/// <summary>
	/// The mesh is the inherited plain quad in the text colour. Unity's Text builds one quad per
	/// glyph from its font.
	/// </summary>
	public class Text : MaskableGraphic, ILayoutElement
	{
		private string m_Text = "";
		public int fontSize = 14;

		public virtual string text
		{
			get { return this.m_Text; }
			set
			{
				if (this.m_Text != value)
				{
					this.m_Text = value ?? "";
					this.SetVerticesDirty();
				}
			}
		}

		/// <summary>Without font metrics: half the font size per character of the longest line.</summary>
		public float preferredWidth
		{
			get
			{
				int longest = 0;
				foreach (string line in this.m_Text.Split('\n'))
				{
					longest = Math.Max(longest, line.Length);
				}
				return longest * this.fontSize * 0.5f;
			}
		}
	}

	public class CanvasScaler : UIBehaviour
	{
		private float m_ScaleFactor = 1f;

		public float scaleFactor
		{
			get { return this.m_ScaleFactor; }
			set
			{
				this.m_ScaleFactor = Math.Max(0.01f, value);
				Canvas c = this.GetComponent<Canvas>();
				if (c != null)
				{
					c.scaleFactor = this.m_ScaleFactor;
				}
			}
		}
	}

	public abstract class BaseMeshEffect : UIBehaviour
	{
		private Graphic m_Graphic;

		protected Graphic graphic
		{
			get
			{
				if (this.m_Graphic == null)
				{
					this.m_Graphic = this.GetComponent<Graphic>();
				}
				return this.m_Graphic;
			}
		}

		protected override void OnEnable()
		{
			if (this.graphic != null)
			{
				this.graphic.SetVerticesDirty();
			}
		}

		protected override void OnDisable()
		{
			if (this.graphic != null)
			{
				this.graphic.SetVerticesDirty();
			}
		}

		public abstract void ModifyMesh(VertexHelper vh);
	}
}

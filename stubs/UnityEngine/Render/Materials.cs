// Stand-in for the Unity engine's Material and Shader (property tables, stable property ids), written from the game's calls.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Shader : Object
	{
		private static readonly Dictionary<string, int> ids = new Dictionary<string, int>();
		/// <summary>Shaders the stand-in knows by name; every other name finds nothing, as with a missing shader.</summary>
		private static readonly string[] builtIn = { "Sprites/Default", "Particles/Standard Unlit" };

		/// <summary>
		/// Each call builds a new Shader, so two finds of the same name give different objects. In
		/// Unity they give the same shader object.
		/// </summary>
		public static Shader Find(string name)
		{
			if (System.Array.IndexOf(builtIn, name) < 0)
			{
				return null;
			}
			Shader s = new Shader();
			s.name = name;
			return s;
		}

		public static int PropertyToID(string name)
		{
			lock (ids)
			{
				int id;
				if (!ids.TryGetValue(name, out id))
				{
					id = ids.Count + 1;
					ids[name] = id;
				}
				return id;
			}
		}
	}

	public class Material : Object
	{
		private static readonly int ColorId = Shader.PropertyToID("_Color");
		public Shader shader;
		/// <summary>
		/// The queue stays at 2000 whatever the shader is. In Unity, a material with no override
		/// reports its shader's queue.
		/// </summary>
		public int renderQueue = 2000;
		private Dictionary<int, Vector4> values = new Dictionary<int, Vector4>();
		private Dictionary<int, Texture> textures = new Dictionary<int, Texture>();

		public Material(Shader shader)
		{
			this.shader = shader;
			this.name = shader != null ? shader.name : "";
			this.SetColor(ColorId, Color.white);
		}

		public Material(Material source)
		{
			this.name = source.name;
			this.shader = source.shader;
			this.renderQueue = source.renderQueue;
			this.values = new Dictionary<int, Vector4>(source.values);
			this.textures = new Dictionary<int, Texture>(source.textures);
		}

		private Vector4 Get(int id)
		{
			Vector4 v;
			return this.values.TryGetValue(id, out v) ? v : new Vector4(0f, 0f, 0f, 0f);
		}

		public void SetFloat(string name, float value) { this.SetFloat(Shader.PropertyToID(name), value); }
		public void SetFloat(int nameID, float value) { this.values[nameID] = new Vector4(value, 0f, 0f, 0f); }
		public float GetFloat(string name) { return this.Get(Shader.PropertyToID(name)).x; }
		public void SetInt(string name, int value) { this.SetFloat(name, value); }
		public int GetInt(string name) { return (int)this.GetFloat(name); }
		public void SetVector(string name, Vector4 value) { this.values[Shader.PropertyToID(name)] = value; }
		public void SetColor(string name, Color value) { this.SetColor(Shader.PropertyToID(name), value); }
		public void SetColor(int nameID, Color value) { this.values[nameID] = new Vector4(value.r, value.g, value.b, value.a); }

		public Color GetColor(int nameID)
		{
			Vector4 v = this.Get(nameID);
			return new Color(v.x, v.y, v.z, v.w);
		}

		public void SetTexture(string name, Texture value) { this.SetTexture(Shader.PropertyToID(name), value); }
		public void SetTexture(int nameID, Texture value) { this.textures[nameID] = value; }
	}
}

// Stand-in for the Unity engine's Camera, Graphics.Blit, GL, Light, Canvas and CanvasGroup (state holders; no pixels drawn), written from the game's calls.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum CameraClearFlags
	{
		Skybox = 1,
		Nothing = 4
	}

	public class Camera : Behaviour
	{
		internal static readonly List<Camera> all = new List<Camera>();
		public bool orthographic;
		public float orthographicSize = 5f;
		public float fieldOfView = 60f;
		public float nearClipPlane = 0.3f;
		public float farClipPlane = 1000f;
		public int cullingMask = -1;
		public CameraClearFlags clearFlags = CameraClearFlags.Skybox;
		public Color backgroundColor = new Color(0.19f, 0.3f, 0.47f, 0f);
		public RenderTexture targetTexture;
		private float m_Aspect = -1f;
		private RenderBuffer colorTarget;
		private RenderBuffer depthTarget;

		/// <summary>The first enabled camera on an active object (the stand-in has no tags to tell MainCamera apart).</summary>
		public static Camera main
		{
			get { return all.Find(c => c != null && c.enabled && c.gameObject.activeInHierarchy); }
		}

		public int pixelWidth { get { return this.targetTexture != null ? this.targetTexture.width : Screen.width; } }
		public int pixelHeight { get { return this.targetTexture != null ? this.targetTexture.height : Screen.height; } }

		public float aspect
		{
			get { return this.m_Aspect > 0f ? this.m_Aspect : (float)this.pixelWidth / Math.Max(1, this.pixelHeight); }
			set { this.m_Aspect = value; }
		}

		internal override void OnEngineAdded()
		{
			all.Add(this);
		}

		internal override void OnEngineRemoved()
		{
			all.Remove(this);
		}

		private Quaternion Rotation { get { return this.transform.rotation; } }

		private void HalfSize(float distance, out float halfW, out float halfH)
		{
			halfH = this.orthographic ? this.orthographicSize : (float)Math.Tan(this.fieldOfView * Math.PI / 360.0) * distance;
			halfW = halfH * this.aspect;
		}

		public Vector3 WorldToViewportPoint(Vector3 position)
		{
			Quaternion r = this.Rotation;
			Vector3 local = new Quaternion(-r.x, -r.y, -r.z, r.w) * (position - this.transform.position);
			float hw, hh;
			this.HalfSize(local.z, out hw, out hh);
			if (hw == 0f || hh == 0f)
			{
				return new Vector3(0.5f, 0.5f, local.z);
			}
			return new Vector3(local.x / (2f * hw) + 0.5f, local.y / (2f * hh) + 0.5f, local.z);
		}

		public Vector3 ViewportToWorldPoint(Vector3 position)
		{
			float hw, hh;
			this.HalfSize(position.z, out hw, out hh);
			Vector3 local = new Vector3((position.x - 0.5f) * 2f * hw, (position.y - 0.5f) * 2f * hh, position.z);
			return this.Rotation * local + this.transform.position;
		}

		/// <summary>
		/// The empty body sends no camera messages such as OnPreRender or OnPostRender. In Unity,
		/// Render sends these to scripts on the camera while drawing its view.
		/// </summary>
		public void Render()
		{
		}

		public void RenderWithShader(Shader shader, string replacementTag)
		{
		}

		public void SetTargetBuffers(RenderBuffer colorBuffer, RenderBuffer depthBuffer)
		{
			this.colorTarget = colorBuffer;
			this.depthTarget = depthBuffer;
		}
	}

	public static class Graphics
	{
		/// <summary>Host side: the last Blit's arguments and the number of Blits.</summary>
		public static Texture LastBlitSource;
		public static RenderTexture LastBlitDest;
		public static Material LastBlitMaterial;
		public static int LastBlitPass;
		public static int BlitCount;

		static Graphics()
		{
			PlayerLoop.AddResetHook(() =>
			{
				LastBlitSource = null;
				LastBlitDest = null;
				LastBlitMaterial = null;
				LastBlitPass = 0;
				BlitCount = 0;
			});
		}

		public static void Blit(Texture source, RenderTexture dest)
		{
			Blit(source, dest, null, -1);
		}

		public static void Blit(Texture source, RenderTexture dest, Material mat, int pass = -1)
		{
			LastBlitSource = source;
			LastBlitDest = dest;
			LastBlitMaterial = mat;
			LastBlitPass = pass;
			BlitCount++;
			RenderTexture.active = dest;
		}
	}

	public static class GL
	{
		/// <summary>Host side: the colour of the last Clear and the number of Clears.</summary>
		public static Color LastClearColor;
		public static int ClearCount;

		static GL()
		{
			PlayerLoop.AddResetHook(() =>
			{
				LastClearColor = default(Color);
				ClearCount = 0;
			});
		}

		public static void Clear(bool clearDepth, bool clearColor, Color backgroundColor, float depth = 1f)
		{
			if (clearColor)
			{
				LastClearColor = backgroundColor;
			}
			ClearCount++;
		}
	}

	public class Light : Behaviour
	{
	}

	[RequireComponent(typeof(RectTransform))]
	public class Canvas : Behaviour
	{
		public Camera worldCamera;
		public float scaleFactor = 1f;
	}

	public class CanvasGroup : Behaviour
	{
		public float alpha = 1f;
	}
}

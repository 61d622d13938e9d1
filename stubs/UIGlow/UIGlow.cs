// Stand-in for the UIGlow asset (EvroVel.UIGlow), written from the game's calls.
using UnityEngine;

namespace EvroVel.UIGlow
{
	// The camera that renders a UI mesh into a blurred glow texture; one per scene, made on first use.
	public class UIGlowEffectCamera : MonoBehaviour
	{
		private static UIGlowEffectCamera instance;

		public static UIGlowEffectCamera dyk()
		{
			if (UIGlowEffectCamera.instance == null)
			{
				GameObject gameObject = new GameObject("UIGlowEffectCamera");
				UIGlowEffectCamera.instance = gameObject.AddComponent<UIGlowEffectCamera>();
			}
			return UIGlowEffectCamera.instance;
		}

		// Makes the glow texture for a mesh: the mesh bounds widened to the given width (the same padding added to the height), divided by the downsample count. Nothing is drawn.
		public RenderTexture dym(Mesh mesh, Texture source, float width, int downsample, int iterations, float intensity)
		{
			Vector3 size = mesh != null ? mesh.bounds.size : Vector3.zero;
			float padding = Mathf.Max(0f, width - size.x);
			float height = size.y + padding;
			int divisor = Mathf.Max(1, downsample);
			int pixelWidth = Mathf.Max(1, Mathf.CeilToInt(width) / divisor);
			int pixelHeight = Mathf.Max(1, Mathf.CeilToInt(height) / divisor);
			return new RenderTexture(pixelWidth, pixelHeight, 0);
		}
	}

	// Keeps its object at the offset it had from its target when the target was set; cyh/cyi/cyj turn following on for x/y/z.
	public class ServiceBase : MonoBehaviour
	{
		public bool cyh;

		public bool cyi;

		public bool cyj;

		private Transform target;

		private Vector3 offset;

		public void dyp(Transform followTarget)
		{
			this.target = followTarget;
			if (followTarget != null)
			{
				this.offset = this.transform.position - followTarget.position;
			}
		}

		private void LateUpdate()
		{
			if (this.target == null)
			{
				return;
			}
			Vector3 goal = this.target.position + this.offset;
			Vector3 position = this.transform.position;
			this.transform.position = new Vector3(this.cyh ? goal.x : position.x, this.cyi ? goal.y : position.y, this.cyj ? goal.z : position.z);
		}
	}
}

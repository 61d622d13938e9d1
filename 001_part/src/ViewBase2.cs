using UnityEngine;

// A view that appears and disappears with a dissolve: TweenAnimator tweens cxy
// (progress: -0.08 shown, 1.3 hidden) along the direction cyd, and
// dyo hands both to the material.
public class ViewBase2 : MonoBehaviour
{
	public float cxy = 1.3f;

	public Vector2 cyd;

	public Material material;

	private void Awake()
	{
		if (this.material == null)
		{
			Renderer renderer = base.GetComponent<Renderer>();
			if (renderer != null)
			{
				this.material = renderer.material;
			}
		}
	}

	public void dyo()
	{
		if (this.material == null)
		{
			return;
		}
		this.material.SetFloat("_Progress", this.cxy);
		this.material.SetVector("_Direction", new Vector4(this.cyd.x, this.cyd.y, 0f, 0f));
	}
}

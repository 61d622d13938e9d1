using UnityEngine;

// Sits on a camera and keeps the depth buffer that OutlineEffect renders its masks against.
[RequireComponent(typeof(Camera))]
public class CameraBuffers : MonoBehaviour
{
	private RenderTexture depthBuffer;

	private void OnEnable()
	{
		this.depthBuffer = RenderTexture.GetTemporary(Screen.width, Screen.height, 24, RenderTextureFormat.Default);
	}

	private void OnDisable()
	{
		RenderTexture.ReleaseTemporary(this.depthBuffer);
		this.depthBuffer = null;
	}

	public RenderTexture GetDepthBuffer()
	{
		return this.depthBuffer;
	}
}

using System.IO;
using UnityEngine;

// Saves what the export camera shows as PNG files (SpriteExporter names them after the targets).
// Nothing is drawn by the engine here, so the pictures are blank (transparent) images of the asked size.
[RequireComponent(typeof(Camera))]
public class ImageExportService : MonoBehaviour
{
	// Width and height of the exported images.
	public int imageWidth = 512;

	public int imageHeight = 512;

	// Folder the files go to; empty means the current folder.
	public string directory = "";

	public void ExportImage(string fileName, int width, int height)
	{
		Camera camera = this.GetComponent<Camera>();
		RenderTexture target = RenderTexture.GetTemporary(width, height, 24);
		camera.targetTexture = target;
		camera.Render();
		RenderTexture.active = target;
		Texture2D image = new Texture2D(width, height, TextureFormat.RGBA32, false);
		image.ReadPixels(new Rect(0f, 0f, width, height), 0, 0);
		camera.targetTexture = null;
		RenderTexture.active = null;
		RenderTexture.ReleaseTemporary(target);
		string path = Path.Combine(this.directory, fileName);
		Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(path)));
		File.WriteAllBytes(path, image.EncodeToPNG());
		Object.Destroy(image);
	}
}

using System.IO;
using System.IO.Compression;
using UnityEngine;

// Saves what the export camera shows as PNG files (SpriteExporter names them after the targets).
// Nothing is drawn by the engine here, so the pictures are blank (transparent) images of the asked size.
public class ImageExportService : MonoBehaviour
{
	// Width and height of the exported images.
	public int buz = 512;

	public int cyp = 512;

	// Folder the files go to; empty means the current folder.
	public string directory = "";

	public void dyq(string fileName, int width, int height)
	{
		string path = Path.Combine(this.directory, fileName);
		Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(path)));
		File.WriteAllBytes(path, ImageExportService.EncodeBlankPng(width, height));
		Debug.Log("Exported " + path);
	}

	// An RGBA PNG of the given size with every pixel transparent.
	private static byte[] EncodeBlankPng(int width, int height)
	{
		MemoryStream png = new MemoryStream();
		png.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 }, 0, 8);
		byte[] header = new byte[13];
		ImageExportService.PutInt(header, 0, width);
		ImageExportService.PutInt(header, 4, height);
		header[8] = 8;
		header[9] = 6;
		ImageExportService.WriteChunk(png, "IHDR", header);
		MemoryStream pixels = new MemoryStream();
		using (ZLibStream zlib = new ZLibStream(pixels, CompressionLevel.Optimal, true))
		{
			byte[] row = new byte[1 + width * 4];
			for (int y = 0; y < height; y++)
			{
				zlib.Write(row, 0, row.Length);
			}
		}
		ImageExportService.WriteChunk(png, "IDAT", pixels.ToArray());
		ImageExportService.WriteChunk(png, "IEND", new byte[0]);
		return png.ToArray();
	}

	private static void WriteChunk(Stream stream, string type, byte[] data)
	{
		byte[] chunk = new byte[12 + data.Length];
		ImageExportService.PutInt(chunk, 0, data.Length);
		for (int i = 0; i < 4; i++)
		{
			chunk[4 + i] = (byte)type[i];
		}
		System.Array.Copy(data, 0, chunk, 8, data.Length);
		ImageExportService.PutInt(chunk, 8 + data.Length, (int)ImageExportService.Crc32(chunk, 4, 4 + data.Length));
		stream.Write(chunk, 0, chunk.Length);
	}

	private static void PutInt(byte[] buffer, int offset, int value)
	{
		buffer[offset] = (byte)(value >> 24);
		buffer[offset + 1] = (byte)(value >> 16);
		buffer[offset + 2] = (byte)(value >> 8);
		buffer[offset + 3] = (byte)value;
	}

	private static uint Crc32(byte[] buffer, int offset, int count)
	{
		uint crc = 0xFFFFFFFFu;
		for (int i = offset; i < offset + count; i++)
		{
			crc ^= buffer[i];
			for (int k = 0; k < 8; k++)
			{
				crc = ((crc & 1u) != 0u) ? (0xEDB88320u ^ (crc >> 1)) : (crc >> 1);
			}
		}
		return crc ^ 0xFFFFFFFFu;
	}
}

/*
 * Helpers shared by the file tests: one-colour PNG bytes built with ImageSharp, and unique temp
 * file paths.
 */
using SixLabors.ImageSharp;
using SixLabors.ImageSharp.PixelFormats;

namespace Landeno.Tests.Uld;

internal static class TestData
{
	/// <summary>
	/// A small PNG of one colour.
	/// </summary>
	public static byte[] Png(int width, int height, Rgba32 color)
	{
		using var image = new Image<Rgba32>(width, height, color);
		using var stream = new MemoryStream();
		image.SaveAsPng(stream);
		return stream.ToArray();
	}

	public static string TempFile(string extension)
		=> Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + extension);
}

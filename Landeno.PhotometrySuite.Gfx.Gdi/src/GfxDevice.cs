using System.Drawing;
using Landeno.PhotometrySuite.Gfx.Interface;

namespace Landeno.PhotometrySuite.Gfx.Gdi
{
	// This is only used here in this namespace, so do not offer it with
	// public visibility!
	internal class GfxDevice : IGfxDevice
	{
		/// <summary>
		/// Wraps the Graphics together with the viewport offset and size that shapes use to reset
		/// their clip.
		/// </summary>
		public GfxDevice(Graphics graphics, int viewportX, int viewportY, int width, int height)
		{
			Device = graphics;
			ViewportX = viewportX;
			ViewportY = viewportY;
			Width = width;
			Height = height;
		}

		public int ViewportX { get; }

		public int ViewportY { get; }

		public int Width { get; }

		public int Height { get; }

		public object Device { get; }
	}
}

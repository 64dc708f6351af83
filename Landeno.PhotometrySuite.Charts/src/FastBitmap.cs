/*
 * Wraps a pinned int array as a 32-bit ARGB GDI+ Bitmap, so pixels written into Bits appear in
 * Bitmap without copying. Dispose releases the Bitmap before unpinning the array it points into.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Runtime.InteropServices;

namespace Landeno.PhotometrySuite.Charts
{
	internal sealed class FastBitmap : IDisposable
	{
		public FastBitmap(int width, int height)
		{
			if (width <= 0)
				throw new ArgumentOutOfRangeException("width");
			if (height <= 0)
				throw new ArgumentOutOfRangeException("height");
			this.Width = width;
			this.Height = height;
			this.Bits = new int[width * height];
			this._bitsHandle = GCHandle.Alloc(this.Bits, GCHandleType.Pinned);
			// The stride is width*4 bytes, so each int is one pixel and Bits[y*width+x] addresses
			// pixel (x, y).
			this.Bitmap = new Bitmap(width, height, width * 4, PixelFormat.Format32bppArgb, this._bitsHandle.AddrOfPinnedObject());
		}

		public int Width { get; private set; }
		public int Height { get; private set; }
		public int[] Bits { get; private set; }
		public Bitmap Bitmap { get; private set; }

		private bool _disposed;
		private GCHandle _bitsHandle;
		public void Dispose()
		{
			if (this._disposed)
				return;
			this._disposed = true;
			this.Bitmap.Dispose();
			this._bitsHandle.Free();
		}

		public static int ToArgb(Color color)
		{
			// Packs the channels as 0xAARRGGBB; opaque red gives 0xFFFF0000, which is negative as
			// an int.
			return (color.A << 24) | (color.R << 16) | (color.G << 8) | color.B;
		}
	}
}

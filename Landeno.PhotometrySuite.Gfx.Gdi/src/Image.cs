/*
 * Draws an image decoded from its byte array on every call. Without a clip, the image is scaled
 * into X, Y, Width and Height. With a clip, the clip region is filled with a texture brush of the
 * image moved to X and Y, so it appears at its natural size and tiles rather than being scaled to
 * Width and Height.
 */
using System.Drawing;
using System.Drawing.Drawing2D;
using System.IO;
using Landeno.PhotometrySuite.Gfx.Interface;
using Landeno.PhotometrySuite.Gfx.Interface.Base;

namespace Landeno.PhotometrySuite.Gfx.Gdi
{
	public class Image : Interface.Base.Image
	{
		public Image(int x, int y, int width, int height, byte[] stream, IClipPath clipPath = null) :
			base(x, y, width, height, stream, clipPath)
		{
		}

		
		public override void Draw(IGfxDevice gfx)
		{
			// GDI+ requires the source stream to stay open for the lifetime of an image read by
			// FromStream, so both using blocks enclose all drawing.
			using (MemoryStream ms = new MemoryStream(Stream))
			using (System.Drawing.Image image = System.Drawing.Image.FromStream(ms))
			{
				Matrix matrix = null;
				Region region = null;
				TextureBrush texture = null;
				GraphicsPath path = null;

				try
				{
					Graphics target = (Graphics)gfx.Device;

					if (ClipPath != null)
					{
						matrix = new Matrix();
						// Moving the texture origin to X,Y places the image's top-left pixel at
						// the image position instead of at the device origin.
						matrix.Translate(X, Y);

						texture = new TextureBrush(image);
						texture.MultiplyTransform(matrix);

						path = new GraphicsPath();
						ClippingPathFactory.SetupClippingPath(ClipPath.Shape, path);
						region = new Region(path);

						target.FillRegion(texture, region);
					}
					else
					{
						target.DrawImage(image, X, Y, Width, Height);
					}
				}
				finally
				{
					texture?.Dispose();
					matrix?.Dispose();
					region?.Dispose();
					path?.Dispose();
				}
			}
		}

	}
}

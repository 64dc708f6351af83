/*
 * Draws an encoded image into a destination rectangle on the canvas, optionally under a clip. The
 * image is decoded from its byte array on every Draw call.
 */
using System.Runtime.Versioning;
using Landeno.PhotometrySuite.Gfx.Interface;
using Landeno.PhotometrySuite.Gfx.Interface.Base;
using SkiaSharp;

namespace Landeno.PhotometrySuite.Gfx.Bitmap
{
    [SupportedOSPlatform("windows")]
    public class Image : Interface.Base.Image
    {
        public Image(int x, int y, int width, int height, byte[] stream, IClipPath clipPath = null)
            : base(x, y, width, height, stream, clipPath)
        {
        }

        public override void Draw(IGfxDevice gfx)
        {
            // Both the stream and the decoded image are disposed after drawing, so no decoded copy
            // is kept between draws.
            using (var ms = new System.IO.MemoryStream(Stream))
            using (var image = SKImage.FromEncodedData(ms))
            {
                var canvas = (SKCanvas)gfx.Device;
                try
                {
                    canvas.Save();

                    if (ClipPath != null)
                    {
                        using var path = new SKPath();

                        ClippingPathFactory.SetupClippingPath(ClipPath.Shape, path);

                        canvas.ClipPath(path, SKClipOperation.Intersect);
                    }

                    // The image is scaled to fill Width by Height at (X, Y), whatever its own
                    // pixel size.
                    var destRect = SKRect.Create(X, Y, Width, Height);

                    canvas.DrawImage(image, destRect);
                }
                finally
                {
                    canvas.Restore();
                }
            }
        }
    }
}

/*
 * Holds a clip region as an identifier plus the non-drawable shape that ClippingPathFactory turns
 * into a Skia path when a drawable applies the clip.
 */
using System.Runtime.Versioning;
using Landeno.PhotometrySuite.Gfx.Interface;

namespace Landeno.PhotometrySuite.Gfx.Bitmap
{
    [SupportedOSPlatform("windows")]
    public sealed class ClipPath : IClipPath
    {
        public ClipPath(string id, INonDrawable shape)
        {
            Id = id;
            Shape = shape;
        }

        public string Id { get; set; }

        public INonDrawable Shape { get; set; }

        public object Transform()
        {
            // No transformation for Bitmap
            return null;
        }
    }
}

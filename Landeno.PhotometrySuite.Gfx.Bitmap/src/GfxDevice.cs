/*
 * Bundles an SKCanvas with its viewport origin and size; drawables read Device and cast it back to
 * SKCanvas to draw.
 */
using System.Runtime.Versioning;
using Landeno.PhotometrySuite.Core.DataInterface;
using Landeno.PhotometrySuite.Core.MathFunctions;
using Landeno.PhotometrySuite.Gfx.Interface;
using SkiaSharp;

namespace Landeno.PhotometrySuite.Gfx.Bitmap
{
    [SupportedOSPlatform("windows")]
    internal class GfxDevice(SKCanvas canvas, int viewportX, int viewportY, int width, int height) : IGfxDevice
    {
        public int ViewportX { get; } = viewportX;

        public int ViewportY { get; } = viewportY;

        public int Width { get; } = width;

        public int Height { get; } = height;

        /// <summary>
        /// This is exposed as object, so the drawables' casts to SKCanvas rely on it being the
        /// canvas passed in.
        /// </summary>
        public object Device { get; } = canvas;
    }
}

using System.Collections.Generic;
using System.Runtime.Versioning;
using Landeno.PhotometrySuite.Gfx.Interface;
using SkiaSharp;

namespace Landeno.PhotometrySuite.Gfx.Bitmap
{
    /// <summary>
    /// Renders the children in list order onto a transparent SKBitmap that covers the view box;
    /// later shapes paint over earlier ones.
    /// </summary>
    [SupportedOSPlatform("windows")]
    public class Viewport : IViewport
    {
        /// <summary>
        /// Defaults to a 500 by 500 view box at the origin, rendered at the same size in pixels.
        /// </summary>
        public Viewport()
            : this(0, 0, 500, 500, 500, 500, RenderingUnit.Pixel)
        {
        }

        public Viewport(double viewBoxX, double viewBoxY, double viewBoxWidth, double viewBoxHeight, double renderWidth,
            double renderHeight, RenderingUnit unit)
        {
            ViewBoxX = viewBoxX;
            ViewBoxY = viewBoxY;
            ViewBoxWidth = viewBoxWidth;
            ViewBoxHeight = viewBoxHeight;
            RenderWidth = renderWidth;
            RenderHeight = renderHeight;
            UnitForRendering = unit;
            Childrens = new List<IDrawable>();
            Definitions = new List<INonDrawable>();
        }

        public double ViewBoxX { get; set; }

        public double ViewBoxY { get; set; }

        public double ViewBoxWidth { get; set; }

        public double ViewBoxHeight { get; set; }

        public double RenderWidth { get; set; }

        public double RenderHeight { get; set; }

        public RenderingUnit UnitForRendering { get; set; }

        public ICollection<IDrawable> Childrens { get; set; }

        public ICollection<INonDrawable> Definitions { get; set; }

        /// <summary>
        /// 72 pt and 96 px per inch: 12 pt gives 16 px.
        /// </summary>
        public int PtToPx(double fontSizeInPt)
        {
            return (int)(fontSizeInPt * 96 / 72);
        }

        /// <summary>
        /// The view box values are truncated to whole pixels. The caller owns the returned bitmap.
        /// </summary>
        public object Transform()
        {
            var viewBoxX = (int)ViewBoxX;
            var viewBoxY = (int)ViewBoxY;
            var viewBoxWidth = (int)ViewBoxWidth;
            var viewBoxHeight = (int)ViewBoxHeight;

            var bitmap = new SKBitmap(new SKImageInfo(viewBoxWidth, viewBoxHeight, SKColorType.Rgba8888, SKAlphaType.Premul));
            using (var canvas = new SKCanvas(bitmap))
            {
                IGfxDevice gfx = new GfxDevice(canvas, viewBoxX, viewBoxY, viewBoxWidth, viewBoxHeight);

                canvas.Clear(SKColors.Transparent);
                // Shifts the view box origin onto pixel 0,0 and clips to the view box.
                canvas.Translate(-viewBoxX, -viewBoxY);
                canvas.ClipRect(SKRect.Create(viewBoxX, viewBoxY, viewBoxWidth, viewBoxHeight));

                foreach (IDrawable drawable in Childrens)
                {
                    drawable.Draw(gfx);
                }
            }

            return bitmap;
        }
    }
}

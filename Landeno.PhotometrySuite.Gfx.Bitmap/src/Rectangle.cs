/*
 * Draws an axis-aligned rectangle at (X, Y) with Width and Height: an optional clip, then a flat
 * or gradient fill, then an outline on top. All of it runs inside a Save/Restore pair so the clip
 * state does not carry over.
 */
using System.Runtime.Versioning;
using Landeno.PhotometrySuite.Core.DataInterface;
using Landeno.PhotometrySuite.Core.MathFunctions;
using Landeno.PhotometrySuite.Gfx.Interface;
using Landeno.PhotometrySuite.Gfx.Interface.Base;
using SkiaSharp;

namespace Landeno.PhotometrySuite.Gfx.Bitmap
{
    [SupportedOSPlatform("windows")]
    public class Rectangle : Interface.Base.Rectangle
    {
        public Rectangle(Point2D p, double width, double height, IStrokeAndFillStyle strokeAndFillStyle, IClipPath clipPath = null)
            : base(p, width, height, strokeAndFillStyle, clipPath)
        {
        }

        public Rectangle(
            double x, double y, double width, double height, IStrokeAndFillStyle strokeAndFillStyle,
            IClipPath clipPath = null)
            : base(x, y, width, height, strokeAndFillStyle, clipPath)
        {
        }

        public override void Draw(IGfxDevice gfx)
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

                // Filling
                if (StrokeAndFillStyle.FillColor != LandenoColors.Transparent ||
                    StrokeAndFillStyle.Gradient != null)
                {
                    // A gradient takes precedence over the fill color and spans the rectangle's x
                    // range, truncated to int: X = 10.9 and Width = 20 give 10 to 30.
                    using var paint = StrokeAndFillStyle.Gradient != null
                        ? StrokesAndFillingsFactory.GetFillPaintGradient(StrokeAndFillStyle, (int)X, (int)(X + Width))
                        : StrokesAndFillingsFactory.GetFillPaint(StrokeAndFillStyle);

                    // This overload takes left, top, width and height, not right and bottom.
                    canvas.DrawRect((float)X, (float)Y, (float)Width, (float)Height, paint);
                }

                // Border outline
                if (!StrokeAndFillStyle.Width.IsZero())
                {
                    // Each using var paint is disposed at the end of its if block, before the next
                    // paint is created.
                    using var paint = StrokesAndFillingsFactory.GetStrokePaint(StrokeAndFillStyle);
                    // Skia centers the stroke on the edge, so half its width falls outside the
                    // rectangle.
                    canvas.DrawRect((float)X, (float)Y, (float)Width, (float)Height, paint);
                }
            }
            finally
            {
                canvas.Restore();
            }
        }

        public override object Transform()
        {
            // No transformation for Bitmap
            return null;
        }
    }
}

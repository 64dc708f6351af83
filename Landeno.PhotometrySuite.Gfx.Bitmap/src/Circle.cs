/*
 * Draws a circle onto the SkiaSharp canvas held by the graphics device. An optional clip is
 * intersected first, then the fill is painted as a flat color or a horizontal gradient, and then
 * the outline is drawn on top of it. Canvas state is saved before drawing and restored in a
 * finally block, so the clip never carries over into later drawing calls.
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
    public class Circle : Interface.Base.Circle
    {
        public Circle(Point2D p, double radius, IStrokeAndFillStyle strokeAndFill, IClipPath clipPath = null)
            : base(p, radius, strokeAndFill, clipPath)
        {
        }

        public Circle(double x, double y, double radius, IStrokeAndFillStyle strokeAndFill, IClipPath clipPath = null)
            : base(x, y, radius, strokeAndFill, clipPath)
        {
        }

        public override void Draw(IGfxDevice gfx)
        {
            // The device object must be an SKCanvas; any other type makes this cast throw.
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
                    // The gradient spans the circle's bounding box horizontally, truncated to int:
                    // with X = 50.7 and Radius = 10 it runs from 40 to 60.
                    using (var paint = StrokeAndFillStyle.Gradient != null
                        ? StrokesAndFillingsFactory.GetFillPaintGradient(StrokeAndFillStyle, (int)(X - Radius), (int)(X + Radius))
                        : StrokesAndFillingsFactory.GetFillPaint(StrokeAndFillStyle))
                    {
                        canvas.DrawCircle((float)X, (float)Y, (float)Radius, paint);
                    }
                }

                // Border outline
                if (!StrokeAndFillStyle.Width.IsZero())
                {
                    // The outline is drawn after the fill so the stroke sits over the fill's edge;
                    // it is skipped when the width is zero.
                    using (var paint = StrokesAndFillingsFactory.GetStrokePaint(StrokeAndFillStyle))
                    {
                        canvas.DrawCircle((float)X, (float)Y, (float)Radius, paint);
                    }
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

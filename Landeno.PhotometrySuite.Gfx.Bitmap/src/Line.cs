/*
 * Strokes a single straight segment between two points on the canvas, optionally clipped, using a
 * paint built from the stroke style.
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
    public class Line : Interface.Base.Line
    {
        public Line(Point2D start, Point2D target, IStrokeStyle strokeStyle, IClipPath clipPath = null)
            : base(start, target, strokeStyle, clipPath)
        {
        }

        public Line(double x1, double y1, double x2, double y2, IStrokeStyle strokeStyle, IClipPath clipPath = null)
            : base(x1, y1, x2, y2, strokeStyle, clipPath)
        {
        }

        public override void Draw(IGfxDevice gfx)
        {
            // A zero-width stroke draws nothing; returning here, before Save, means no matching
            // Restore is needed.
            if (StrokeStyle.Width.IsZero())
            {
                return;
            }

            var canvas = (SKCanvas)gfx.Device;
            try
            {
                // Save pairs with the Restore in finally, so the clip intersected below is undone
                // even if drawing throws.
                canvas.Save();

                if (ClipPath != null)
                {
                    using var path = new SKPath();

                    ClippingPathFactory.SetupClippingPath(ClipPath.Shape, path);

                    canvas.ClipPath(path, SKClipOperation.Intersect);
                }

                // The paint is disposed after the single draw call; coordinates are narrowed from
                // double to float for Skia.
                using (var paint = StrokesAndFillingsFactory.GetStrokePaint(StrokeStyle))
                {
                    canvas.DrawLine((float)X1, (float)Y1, (float)X2, (float)Y2, paint);
                }
            }
            finally
            {
                canvas.Restore();
            }
        }
    }
}

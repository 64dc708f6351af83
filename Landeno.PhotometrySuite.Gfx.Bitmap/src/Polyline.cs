/*
 * Draws an open chain of line segments through the given points, optionally clipped. Nothing is
 * drawn when the stroke width is zero.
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
    public class Polyline : Interface.Base.Polyline
    {
        public Polyline(Point2D[] points, IStrokeStyle strokeStyle, IClipPath clipPath = null)
            : base(points, strokeStyle, clipPath)
        {
        }

        public override void Draw(IGfxDevice gfx)
        {
            // Returning before Save means no Restore is due for this early exit.
            if (StrokeStyle.Width.IsZero())
            {
                return;
            }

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

                using (var paint = StrokesAndFillingsFactory.GetStrokePaint(StrokeStyle))
                {
                    // Unlike in Polygon, the points get no closing copy, so the last point is not
                    // joined back to the first; polygon point mode joins each consecutive pair.
                    canvas.DrawPoints(SKPointMode.Polygon, Points.Transform(), paint);
                }
            }
            finally
            {
                canvas.Restore();
            }
        }
    }
}

/*
 * Draws a closed polygon. The vertices are converted once with a repeated closing point, filled
 * through a winding-rule path, then outlined by connecting the same points, all within a Save,
 * clip, draw and Restore sequence.
 */
using System.Linq;
using System.Runtime.Versioning;
using Landeno.PhotometrySuite.Core.DataInterface;
using Landeno.PhotometrySuite.Core.MathFunctions;
using Landeno.PhotometrySuite.Gfx.Interface;
using Landeno.PhotometrySuite.Gfx.Interface.Base;
using SkiaSharp;

namespace Landeno.PhotometrySuite.Gfx.Bitmap
{
    [SupportedOSPlatform("windows")]
    public class Polygon : Interface.Base.Polygon
    {
        public Polygon(Point2D[] points, IStrokeAndFillStyle strokeAndFillStyle, IClipPath clipPath = null)
            : base(points, strokeAndFillStyle, clipPath)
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

                // The array has one more element than Points, with its last entry equal to the
                // first, so it drives both the fill path and the closed outline.
                var points = Points.TransformForPolygon();

                // Filling
                if (StrokeAndFillStyle.FillColor != LandenoColors.Transparent ||
                    StrokeAndFillStyle.Gradient != null)
                {
                    // The gradient runs from the first vertex's x to the x of the element third
                    // from the end; with four vertices that is the third vertex. At least two
                    // vertices are needed for that index to be valid.
                    using (var paint = StrokeAndFillStyle.Gradient != null
                        ? StrokesAndFillingsFactory.GetFillPaintGradient(
                            StrokeAndFillStyle, (int)points[0].X, (int)points[points.Length - 3].X)
                        : StrokesAndFillingsFactory.GetFillPaint(StrokeAndFillStyle))
                    {
                        using (var skiaPath = new SKPath())
                        {
                            // The winding rule paints self-overlapping regions instead of leaving
                            // holes, as even-odd would.
                            skiaPath.FillType = SKPathFillType.Winding;
                            skiaPath.MoveTo(points.First());
                            for (var i = 1; i < points.Length; i++)
                            {
                                skiaPath.LineTo(points[i]);
                            }
                            skiaPath.Close();

                            canvas.DrawPath(skiaPath, paint);
                        }
                    }
                }

                // Border outline
                if (!StrokeAndFillStyle.Width.IsZero())
                {
                    using (var paint = StrokesAndFillingsFactory.GetStrokePaint(StrokeAndFillStyle))
                    {
                        // Polygon point mode joins consecutive points with segments, so the
                        // repeated last point draws the closing edge.
                        canvas.DrawPoints(SKPointMode.Polygon, points, paint);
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

/*
 * Converts arrays of double-precision points into Skia float points, either as-is for open lines
 * or with the first point repeated at the end for closed outlines.
 */
using System.Drawing;
using Landeno.PhotometrySuite.Gfx.Interface;
using SkiaSharp;

#pragma warning disable CA1416

namespace Landeno.PhotometrySuite.Gfx.Bitmap
{
    internal static class PointExtension
    {
        public static SKPoint[] Transform(this Point2D[] points)
        {
            var skiaPoints = new SKPoint[points.Length];
            for (var i = 0; i < skiaPoints.Length; i++)
            {
                skiaPoints[i] = new SKPoint((float)points[i].X, (float)points[i].Y);
            }

            return skiaPoints;
        }

        public static SKPoint[] TransformForPolygon(this Point2D[] points)
        {
            // The extra slot holds the closing copy of the first point.
            var skiaPoints = new SKPoint[points.Length + 1];
            for (var i = 0; i < skiaPoints.Length - 1; i++)
            {
                skiaPoints[i] = new SKPoint((float)points[i].X, (float)points[i].Y);
            }
            // Repeating the first point closes the outline in Skia's polygon point mode; an empty
            // input yields a single default (0, 0) point.
            skiaPoints[^1] = skiaPoints[0];

            return skiaPoints;
        }
    }
}

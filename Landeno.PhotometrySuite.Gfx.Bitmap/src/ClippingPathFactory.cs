/*
 * Converts a clip shape into geometry appended to an SKPath owned by the caller, which each
 * drawable then intersects with the canvas clip.
 */
using System;
using System.Runtime.CompilerServices;
using SkiaSharp;
using Landeno.PhotometrySuite.Gfx.Interface;

namespace Landeno.PhotometrySuite.Gfx.Bitmap
{
    internal static class ClippingPathFactory
    {
        public static void SetupClippingPath(INonDrawable shape, SKPath path)
        {
            // Rectangle is tested before polygon, so a shape implementing both becomes a
            // rectangle; a shape matching no case leaves the path untouched.
            switch (shape)
            {
                case IRectangle shapeRectangle:
                    SetupGraphicsPath(shapeRectangle, path);
                    break;

                case IPolygon shapePolygon:
                    SetupGraphicsPath(shapePolygon, path);
                    break;

                default:
                    if (shape is ICircle shapeCircle)
                    {
                        SetupGraphicsPath(shapeCircle, path);
                        break;
                    }

                    break;
            }
        }

        private static void SetupGraphicsPath(ICircle circle, SKPath path)
        {
            // Convert.ToInt32 rounds to the nearest integer with ties to even, so a radius of 10.5
            // becomes 10 and 11.5 becomes 12.
            var radius = Convert.ToInt32(circle.Radius);
            var x = Convert.ToInt32(circle.X);
            var y = Convert.ToInt32(circle.Y);

            path.AddCircle(x, y, radius);
        }

        private static void SetupGraphicsPath(IPolygon polygon, SKPath path)
        {
            // Polygon vertices keep their float precision, and the path is closed back to the
            // first point.
            path.AddPoly(polygon.Points.Transform(), true);
        }

        private static void SetupGraphicsPath(IRectangle rectangle, SKPath path)
        {
            var x = Convert.ToInt32(rectangle.X);
            var y = Convert.ToInt32(rectangle.Y);
            var width = Convert.ToInt32(rectangle.Width);
            var height = Convert.ToInt32(rectangle.Height);

            path.AddRect(SKRect.Create(x, y, width, height));
        }
    }
}

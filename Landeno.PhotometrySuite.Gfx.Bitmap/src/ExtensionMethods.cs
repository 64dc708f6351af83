/*
 * Draws the chart's shape objects (circles, rectangles, lines, polygons, polylines, text and
 * images) onto a SkiaSharp canvas and converts their points, fonts and clip shapes into Skia
 * types. Each drawing method pushes the canvas state, optionally narrows the clip to a path that
 * SetupClippingPath builds from the element's clip shape, paints, and then pops the state in a
 * finally block, so no clip or rotation carries over to the next element. Filled shapes paint the
 * fill first and the stroke second, so the outline sits on top. Text is placed with a cursor
 * computed from the measured glyph bounds, and then its background, its content and its frame
 * lines are drawn in that order.
 */
using Landeno.PhotometrySuite.Charts.Abstractions.GfxBase;
using Landeno.PhotometrySuite.Core.Enums;
using Landeno.PhotometrySuite.Core.Models;
using SkiaSharp;
using System;
using System.Linq;
using Text = Landeno.PhotometrySuite.Charts.Abstractions.GfxBase.Text;

namespace Landeno.PhotometrySuite.Gfx.Bitmap
{
    /// <summary>
    /// Extension methods called once per element by ConvertCanonicalToBitmapObjects, after that
    /// method has already clipped and translated the canvas to the view box.
    /// </summary>
    internal static class CanvasExtensions
    {
        internal static void DrawCircle(this SKCanvas device, Circle circle)
        {
            // Save runs inside the try so that the Restore in finally pops exactly the state
            // pushed here, even if building the clip path or painting throws.
            try
            {
                device.Save();
                if (circle.ClipPath is not null)
                {
                    using SKPathBuilder builder = new();
                    SetupClippingPath(circle.ClipPath.Shape, builder);
                    using SKPath path = builder.Detach();
                    // Each shape restores the canvas state afterwards, so the intersected clip is
                    // the shape's outline alone. Anti-aliasing is off, so clip edges are hard.
                    device.ClipPath(path, SKClipOperation.Intersect, false);
                }
                // A fill is painted only when there is something visible to paint: either a
                // non-transparent colour or a gradient, which takes part even when the fill colour
                // is transparent.
                if (circle.StrokeAndFillStyle.FillColor != DialColors.Transparent || circle.StrokeAndFillStyle.Gradient is not null)
                {
                    using (SKPaint brush = circle.StrokeAndFillStyle.GetFillPaint(SKBlendMode.SrcOver))
                    {
                        device.DrawCircle((float)circle.X, (float)circle.Y, (float)circle.Radius, brush);
                    }
                }
                // A stroke width of zero means no outline at all, so no stroke paint is created.
                if (!circle.StrokeAndFillStyle.Width.Equals(0))
                {
                    using SKPaint pen = circle.StrokeAndFillStyle.GetStrokePaint(SKBlendMode.SrcOver);
                    device.DrawCircle((float)circle.X, (float)circle.Y, (float)circle.Radius, pen);
                }
            }
            finally
            {
                device.Restore();
            }
        }

        /// <summary>
        /// The image's encoded bytes are decoded again on every call; nothing is cached between
        /// renders.
        /// </summary>
        internal static void DrawImage(this SKCanvas device, Image image)
        {
            using System.IO.MemoryStream stream = new(image.Stream);
            using SKImage skImage = SKImage.FromEncodedData(stream);

            try
            {
                device.Save();
                if (image.ClipPath is not null)
                {
                    using SKPathBuilder builder = new();
                    SetupClippingPath(image.ClipPath.Shape, builder);
                    using SKPath path = builder.Detach();
                    device.ClipPath(path, SKClipOperation.Intersect, false);
                }
                // The destination rectangle comes from X, Y, Width and Height, so the decoded
                // image is scaled to fill that box whatever its own pixel size is.
                SKRect dest = SKRect.Create((float)image.X, (float)image.Y, (float)image.Width, (float)image.Height);
                device.DrawImage(skImage, dest, SKSamplingOptions.Default);
            }
            finally
            {
                device.Restore();
            }
        }

        internal static void DrawLine(this SKCanvas device, Line line)
        {
            // Returning before Save keeps Save and Restore balanced, because no state has been
            // pushed yet that the finally block would need to pop.
            if (line.StrokeStyle.Width == 0)
            {
                return;
            }
            try
            {
                device.Save();
                if (line.ClipPath is not null)
                {
                    using SKPathBuilder builder = new();
                    SetupClippingPath(line.ClipPath.Shape, builder);
                    using SKPath path = builder.Detach();
                    device.ClipPath(path, SKClipOperation.Intersect, false);
                }
                using SKPaint pen = line.StrokeStyle.GetStrokePaint(SKBlendMode.SrcOver);
                device.DrawLine((float)line.X1, (float)line.Y1, (float)line.X2, (float)line.Y2, pen);
            }
            finally
            {
                device.Restore();
            }
        }

        internal static void DrawPolygon(this SKCanvas device, Polygon polygon)
        {
            try
            {
                device.Save();
                if (polygon.ClipPath is not null)
                {
                    using SKPathBuilder builder = new();
                    SetupClippingPath(polygon.ClipPath.Shape, builder);
                    using SKPath path = builder.Detach();
                    device.ClipPath(path, SKClipOperation.Intersect, false);
                }
                // The points come back closed, with the first point repeated at the end, so both
                // the fill path and the outline end where they start.
                SKPoint[] points = TransformForPolygon(polygon.Points);
                if (polygon.StrokeAndFillStyle.FillColor != DialColors.Transparent || polygon.StrokeAndFillStyle.Gradient is not null)
                {
                    // For a gradient, the horizontal span runs from the first point's X to the X
                    // of the third entry from the end of the closed array. For a square p0 to p3,
                    // the closed array has five entries and points[^3] is index 2, which is p2.
                    // This needs at least two input points.
                    using (SKPaint brush = polygon.StrokeAndFillStyle.Gradient is not null ? polygon.StrokeAndFillStyle.GetFillPaintGradient((int)points.First().X, (int)points[^3].X) : polygon.StrokeAndFillStyle.GetFillPaint(SKBlendMode.SrcOver))
                    {
                        using SKPathBuilder builder = new()
                        {
                            FillType = SKPathFillType.EvenOdd
                        };
                        // The EvenOdd fill type leaves regions where a self-intersecting outline
                        // overlaps itself unfilled.
                        builder.MoveTo(points.First());
                        for (int i = 1; i < points.Length; i++)
                        {
                            builder.LineTo(points[i]);
                        }
                        using SKPath skPolygon = builder.Detach();
                        device.DrawPath(skPolygon, brush);
                    }
                }
                if (!polygon.StrokeAndFillStyle.Width.Equals(0))
                {
                    using SKPaint pen = polygon.StrokeAndFillStyle.GetStrokePaint(SKBlendMode.SrcOver);
                    // One path joins consecutive points, so a dash runs on over the joins. The
                    // repeated first point closes the outline.
                    using SKPathBuilder outline = new();
                    outline.AddPoly(points, false);
                    using SKPath outlinePath = outline.Detach();
                    device.DrawPath(outlinePath, pen);
                }
            }
            finally
            {
                device.Restore();
            }
        }

        internal static void DrawPolyline(this SKCanvas device, Polyline polyline)
        {
            // The zero-width check sits before Save for the same reason as in DrawLine.
            if (polyline.StrokeStyle.Width == 0)
            {
                return;
            }
            try
            {
                device.Save();
                if (polyline.ClipPath is not null)
                {
                    using SKPathBuilder builder = new();
                    SetupClippingPath(polyline.ClipPath.Shape, builder);
                    using SKPath path = builder.Detach();
                    device.ClipPath(path, SKClipOperation.Intersect, false);
                }
                using SKPaint pen = polyline.StrokeStyle.GetStrokePaint(SKBlendMode.SrcOver);
                // The Polygon point mode joins each point to the next one with a segment and does
                // not join the last point back to the first, so the polyline stays open.
                device.DrawPoints(SKPointMode.Polygon, TransformPoints(polyline.Points), pen);
            }
            finally
            {
                device.Restore();
            }
        }

        internal static void DrawRectangle(this SKCanvas device, RectangleShape rectangle)
        {
            try
            {
                device.Save();
                if (rectangle.ClipPath is not null)
                {
                    using SKPathBuilder builder = new();
                    SetupClippingPath(rectangle.ClipPath.Shape, builder);
                    using SKPath path = builder.Detach();
                    device.ClipPath(path, SKClipOperation.Intersect, false);
                }
                if (rectangle.StrokeAndFillStyle.FillColor != DialColors.Transparent || rectangle.StrokeAndFillStyle.Gradient is not null)
                {
                    // Here the paints come from the overloads that take no blend mode, unlike the
                    // SrcOver paints used by the other shapes.
                    using (SKPaint brush = rectangle.StrokeAndFillStyle.GetFillPaint())
                    {
                        device.DrawRect((float)rectangle.Left, (float)rectangle.Top, (float)rectangle.Right, (float)rectangle.Bottom, brush);
                    }
                }
                if (!rectangle.StrokeAndFillStyle.Width.Equals(0))
                {
                    using SKPaint pen = rectangle.StrokeAndFillStyle.GetStrokePaint();
                    device.DrawRect((float)rectangle.Left, (float)rectangle.Top, (float)rectangle.Right, (float)rectangle.Bottom, pen);
                }
            }
            finally
            {
                device.Restore();
            }
        }

        internal static void DrawText(this SKCanvas device, Text text)
        {
            try
            {
                device.Save();
                device.ApplyClipping(text);

                using var textPaint = text.FontColor.GetPen();
                using var font = GetFont(text.FontSize, text.FontFamily, text.FontWeight, text.FontType);
                var textAlignment = text.TextAlignment.GetTextAlignment();

                font.MeasureText(text.Content, out var bounds);
                // A Height of zero selects automatic sizing, in which the measured glyph height is
                // used. Any other value fixes the cell height and switches the layout to cell
                // mode.
                float textHeight = text.Height.Equals(0) ? bounds.Height : (float)text.Height;
                // In automatic mode the baseline sits half a glyph height below Y. In cell mode it
                // sits three quarters of the way down the cell, so Y=10 and Height=20 give a
                // baseline at 25.
                float textCursorY = text.Height.Equals(0)
                    ? (float)text.Y + bounds.Height / 2
                    : (float)(text.Y + 0.75 * textHeight);
                // In cell mode the cursor starts at the horizontal centre of the cell, so X=10 and
                // Width=40 give 30. AdjustCursorPosition later moves it for left or right
                // alignment.
                float textCursorX = text.Height.Equals(0)
                    ? (float)text.X
                    : (float)(text.X + text.Width / 2d);

                // A Top box origin pushes the baseline down by one more glyph height, so that Y
                // marks the top of the text.
                if (text.BoxOrigin.HasFlag(BoxOrigin.Top))
                {
                    textCursorY += bounds.Height;
                }

                SKPoint textCursor = new(textCursorX, textCursorY);
                SKPoint cellCursor = new((float)text.X, (float)text.Y);
                float cellWidth = (float)text.Width;

                // The rotation is applied before the background, the text and the frame are drawn,
                // so all three turn together. Its pivot sits half a glyph height above the
                // baseline, and the Restore in finally undoes it.
                if (text.Rotate)
                {
                    device.RotateDegrees(-90f, textCursor.X, textCursor.Y - bounds.Height / 2);
                }

                // The background goes first so that the text and the frame lines are painted over
                // it.
                device.DrawBackground(cellCursor, cellWidth, textHeight, text);

                // This has to run before padding is applied, because it works from the cell centre
                // that was set up above.
                AdjustCursorPosition(ref textCursor, cellWidth, textHeight, bounds, text);

                // Left and Top padding move the text right and down, while Right and Bottom
                // padding move it back. Equal padding on opposite sides therefore cancels out.
                textCursor.X += text.Padding.Left;
                textCursor.Y += text.Padding.Top;
                textCursor.X -= text.Padding.Right;
                textCursor.Y -= text.Padding.Bottom;

                device.DrawText(text.Content, textCursor, textAlignment, font, textPaint);

                device.DrawFrameLines(cellCursor, cellWidth, textHeight, text);
            }
            finally
            {
                device.Restore();
            }
        }

        private static void ApplyClipping(this SKCanvas device, Text text)
        {
            if (text.ClipPath == null) return;
            using SKPathBuilder builder = new();
            SetupClippingPath(text.ClipPath.Shape, builder);
            using SKPath path = builder.Detach();
            device.ClipPath(path, SKClipOperation.Intersect, false);
        }

        private static void DrawBackground(this SKCanvas device, SKPoint cellCursor, float cellWidth, float cellHeight,
            Text text)
        {
            // With a transparent background no fill is drawn at all, so anything beneath the cell
            // stays visible.
            if (text.Background == DialColors.Transparent) return;
            using var bgPaint = text.Background.GetFillPaint();
            using SKPathBuilder builder = new();
            builder.FillType = SKPathFillType.EvenOdd;
            // The path traces the cell's four corners clockwise from its top-left corner and
            // returns to the start, covering Width by the cell height.
            builder.MoveTo(cellCursor);
            builder.LineTo(cellCursor.X + cellWidth, cellCursor.Y);
            builder.LineTo(cellCursor.X + cellWidth, cellCursor.Y + cellHeight);
            builder.LineTo(cellCursor.X, cellCursor.Y + cellHeight);
            builder.LineTo(cellCursor);

            using SKPath skPoly = builder.Detach();
            device.DrawPath(skPoly, bgPaint);
        }

        private static void DrawFrameLines(this SKCanvas device, SKPoint cellCursor, float cellWidth, float cellHeight, Text text)
        {
            // The DrawCellFrame flags can be combined, so each side is tested on its own below.
            if (text.DrawCellFrame.Equals(DrawCellFrame.None)) return;
            using var pen = text.FrameColor.GetStrokePaint(text.FrameThickness, SKBlendMode.SrcOver);

            // Adjust the offset so the line is drawn partially inside and outside of the text cell
            var halfLineWidth = (float)text.FrameThickness / 2;

            if (text.DrawCellFrame.HasFlag(DrawCellFrame.Left))
            {
                // Each side is extended by half the frame thickness at both ends, so adjoining
                // sides overlap and fill the corner. With a thickness of 2, the left line runs
                // from Y-1 to Y+height+1.
                device.DrawLine(cellCursor.X, cellCursor.Y - halfLineWidth, cellCursor.X,
                    cellCursor.Y + cellHeight + halfLineWidth, pen);
            }
            if (text.DrawCellFrame.HasFlag(DrawCellFrame.Top))
            {
                device.DrawLine(cellCursor.X - halfLineWidth, cellCursor.Y,
                    cellCursor.X + cellWidth + halfLineWidth, cellCursor.Y, pen);
            }
            if (text.DrawCellFrame.HasFlag(DrawCellFrame.Right))
            {
                device.DrawLine(cellCursor.X + cellWidth, cellCursor.Y - halfLineWidth,
                    cellCursor.X + cellWidth, cellCursor.Y + cellHeight + halfLineWidth, pen);
            }
            if (text.DrawCellFrame.HasFlag(DrawCellFrame.Bottom))
            {
                device.DrawLine(cellCursor.X - halfLineWidth,
                    cellCursor.Y + cellHeight, cellCursor.X + cellWidth + halfLineWidth,
                    cellCursor.Y + cellHeight, pen);
            }
        }

        private static void AdjustCursorPosition(ref SKPoint cursor, float cellWidth, float cellHeight, SKRect bounds, Text text)
        {
            // In automatic mode the cursor is not aligned within a cell, so there is nothing to
            // adjust.
            if (text.Height.Equals(0)) return;
            switch (text.TextAlignment)
            {
                // The cursor moves from the cell centre to just inside the left edge, past the
                // frame. With X=10 and Width=40 the cursor goes from 30 to 11 plus the frame
                // thickness. Any other alignment keeps the centred position.
                case TextAlignment.Left: cursor.X = cursor.X - (cellWidth / 2) + text.FrameThickness + 1f; break;
                case TextAlignment.Right: cursor.X = cursor.X + (cellWidth / 2) - text.FrameThickness; break;
            }
            switch (text.VerticalTextAlignment)
            {
                // Top moves the baseline up by half the cell height and then down by half a glyph
                // height plus the frame thickness. Any other vertical alignment keeps the
                // three-quarter-height baseline.
                case VerticalTextAlignment.Top: cursor.Y = cursor.Y - (cellHeight / 2) + bounds.Height / 2 + text.FrameThickness + 2f; break;
                case VerticalTextAlignment.Bottom: cursor.Y = cursor.Y + (cellHeight / 2) - (bounds.Height / 2) - text.FrameThickness + 1f; break;
            }
        }

        internal static SKFont GetFont(double fontSize, string fontFamily, FontWeight fontWeight, FontType fontType)
        {
            // Every weight other than Regular maps to Bold, and every font type other than Regular
            // maps to Italic.
            var skFontWeight = fontWeight == FontWeight.Regular ? SKFontStyleWeight.Normal : SKFontStyleWeight.Bold;
            var skFontStyle = fontType == FontType.Regular ? SKFontStyleSlant.Upright : SKFontStyleSlant.Italic;

            return new SKFont
            {
                Size = (float)fontSize,
                Typeface = SKTypeface.FromFamilyName(fontFamily, skFontWeight, SKFontStyleWidth.Normal, skFontStyle),
                LinearMetrics = true,
                ForceAutoHinting = true
            };
        }
        /// <summary>
        /// Rectangle and circle clip coordinates are rounded to whole pixels with Convert.ToInt32,
        /// which rounds ties to the even number (2.5 becomes 2 and 3.5 becomes 4) and throws
        /// OverflowException for values outside the Int32 range. Polygon points keep their
        /// fractional values.
        /// </summary>
        internal static void SetupClippingPath(INonDrawable shape, SKPathBuilder builder)
        {
            switch (shape)
            {
                case RectangleShape rectangle:
                    var clippingRectLeft = Convert.ToInt32(rectangle.Left);
                    var clippingRectTop = Convert.ToInt32(rectangle.Top);
                    var clippingRectRight = Convert.ToInt32(rectangle.Right);
                    var clippingRectBottom = Convert.ToInt32(rectangle.Bottom);
                    builder.AddRect(new SKRect(clippingRectLeft, clippingRectTop, clippingRectRight, clippingRectBottom));
                    break;

                case Polygon polygon:
                    builder.AddPoly(TransformPoints(polygon.Points));
                    break;

                case Circle circle:
                    var clippingCircleRad = Convert.ToInt32(circle.Radius);
                    var clippingCircleX = Convert.ToInt32(circle.X);
                    var clippingCircleY = Convert.ToInt32(circle.Y);
                    builder.AddCircle(clippingCircleX, clippingCircleY, clippingCircleRad);
                    // Any other shape leaves the path empty. Intersecting the clip with an empty path
                    // hides everything the element draws.
                    break;
            }
        }

        /// <summary>
        /// Converts the points to floats one for one, in the same order. An empty input gives an
        /// empty array.
        /// </summary>
        internal static SKPoint[] TransformPoints(MutablePoint2D[] points)
        {
            SKPoint[] outputPoints = new SKPoint[points.Length];
            for (int i = 0; i < outputPoints.Length; i++)
            {
                outputPoints[i] = new SKPoint((float)points[i].X, (float)points[i].Y);
            }
            return outputPoints;
        }

        /// <summary>
        /// The array gets one extra slot that repeats the first point, so three input points give
        /// four entries. An empty input still gives one entry, the default point at (0, 0).
        /// </summary>
        internal static SKPoint[] TransformForPolygon(MutablePoint2D[] points)
        {
            SKPoint[] outputPoints = new SKPoint[points.Length + 1];
            for (int i = 0; i < outputPoints.Length - 1; i++)
            {
                outputPoints[i] = new SKPoint((float)points[i].X, (float)points[i].Y);
            }
            outputPoints[^1] = outputPoints[0];
            return outputPoints;
        }
    }

    internal static class RectangleIExtensions
    {
        /// <summary>
        /// Copies the four edges unchanged, so the Skia rectangle covers the same integer area.
        /// </summary>
        internal static SKRectI FromRectangleI(this RectangleI rect)
        {
            return new SKRectI(rect.Left, rect.Top, rect.Right, rect.Bottom);
        }
    }
}

/*
 * Builds the SkiaSharp paints, fonts and text alignments that the drawables use from the suite's
 * stroke, fill, gradient and font settings. Each call returns a new object that the caller owns
 * and must dispose; the shown callers wrap them in using. Shape paints share source-over blending
 * and anti-aliasing, except the stroke built from a color and a width.
 */
using System.Drawing;
using Landeno.PhotometrySuite.Core.DataInterface;
using Landeno.PhotometrySuite.Gfx.Interface;
using SkiaSharp;

#pragma warning disable CA1416

namespace Landeno.PhotometrySuite.Gfx.Bitmap
{
    internal static class StrokesAndFillingsFactory
    {
        private const bool IsAntiAliasing = true;

        /// <summary>
        /// Source-over blending paints each shape over what is already on the canvas, honoring
        /// alpha.
        /// </summary>
        private const SKBlendMode BlendMode = SKBlendMode.SrcOver;

        public static SKPaint GetStrokePaint(IStrokeStyle strokeStyle)
        {
            var paint = new SKPaint
            {
                Style = SKPaintStyle.Stroke,
                Color = new SKColor(strokeStyle.StrokeColor.ColorValue), 
                StrokeWidth = (float)strokeStyle.Width,
                BlendMode = BlendMode,
                IsAntialias = true
            };

            var dashArray = strokeStyle.DashArray;
            // A dash is applied only when both lengths are positive: solid 4 and gap 2 draw 4
            // units and skip 2, repeating from phase 0. Otherwise the line is solid.
            if (dashArray != null && dashArray.Gap > 0 && dashArray.Solid > 0)
            {
                paint.PathEffect =
                    SKPathEffect.CreateDash(
                        new[] { (float)strokeStyle.DashArray.Solid, (float)strokeStyle.DashArray.Gap },
                        0);
            }

            return paint;
        }

        /// <summary>
        /// Gets a stroke paint from a combined style (helper overload).
        /// </summary>
        public static SKPaint GetStrokePaint(IStrokeAndFillStyle strokeAndFill)
        {
            var paint = new SKPaint
            {
                Style = SKPaintStyle.Stroke,
                Color = new SKColor(strokeAndFill.StrokeColor.ColorValue), 
                StrokeWidth = (float)strokeAndFill.Width,
                BlendMode = BlendMode,
                IsAntialias = true 
            };

            // Same dash rule as the stroke-style overload.
            var dashArray = strokeAndFill.DashArray;
            if (dashArray != null && dashArray.Gap > 0 && dashArray.Solid > 0)
            {
                paint.PathEffect =
                    SKPathEffect.CreateDash(
                        new[] { (float)strokeAndFill.DashArray.Solid, (float)strokeAndFill.DashArray.Gap },
                        0);
            }

            return paint;
        }

        public static SKPaint GetFillPaint(IStrokeAndFillStyle strokeAndFill)
        {
            var paint = new SKPaint
            {
                Style = SKPaintStyle.Fill,
                Color = new SKColor(strokeAndFill.FillColor.ColorValue), 
                IsAntialias = true,
                BlendMode = BlendMode
            };

            return paint;
        }

        public static SKPaint GetFillPaintGradient(IStrokeAndFillStyle strokeAndFill, int startPx, int targetPx)
        {
            // Only the step colors are read; with no explicit positions, Skia spaces them evenly
            // between the two endpoints.
            SKColor[] gradientColors = new SKColor[strokeAndFill.Gradient.Steps.Count];
            for (var i = 0; i < strokeAndFill.Gradient.Steps.Count; i++)
            {
                gradientColors[i] = new SKColor(strokeAndFill.Gradient.Steps[i].Item1.ColorValue);
            }

            // The shader replaces the black base color. The gradient is horizontal from startPx to
            // targetPx at any y, and Repeat tiling restarts it outside that span: for 40 to 60, x
            // = 70 gets the color of x = 50.
            var paint = new SKPaint
            {
                Style = SKPaintStyle.Fill,
                Color = SKColors.Black,
                IsAntialias = true,
                BlendMode = BlendMode,
                Shader = SKShader.CreateLinearGradient(
                    new SKPoint(startPx, 0),
                    new SKPoint(targetPx, 0),
                    gradientColors,
                    null,
                    SKShaderTileMode.Repeat
                )
            };

            return paint;
        }
        
        public static SKPaint GetFillPaint(LandenoColorWrapper color)
        {
            var paint = new SKPaint
            {
                Style = SKPaintStyle.Fill,
                Color = new SKColor(color.ColorValue),
                IsAntialias = true,
                BlendMode = BlendMode
            };

            return paint;
        }

        public static SKPaint GetStrokePaint(LandenoColorWrapper strokeColor, double strokeWidth)
        {
            // Anti-aliasing is off here, unlike the other paints, so thin lines such as text cell
            // frames are drawn with hard edges.
            var paint = new SKPaint
            {
                Style = SKPaintStyle.Stroke, 
                Color = new SKColor(strokeColor.ColorValue), 
                StrokeWidth = (float)strokeWidth,
                BlendMode = BlendMode,
                IsAntialias = false
            };

            return paint;
        }

        /// <summary>
        /// text draw 
        /// </summary>
        public static SKPaint GetPen(LandenoColorWrapper fontColor)
        {
            // Only color, anti-aliasing and dithering are set; the default paint style fills the
            // glyphs.
            return new SKPaint
            {
                Color = new SKColor(fontColor.ColorValue), 
                IsAntialias = true, 
                IsDither = true
            };
        }

        public static SKFont GetFont(double fontSize, string fontFamily, FontWeight fontWeight, FontType fontType)
        {
            // Any weight other than Regular becomes bold, and any font type other than Normal
            // becomes italic.
            var weight = fontWeight == FontWeight.Regular ? SKFontStyleWeight.Normal : SKFontStyleWeight.Bold;

            var style = fontType == FontType.Normal ? SKFontStyleSlant.Upright : SKFontStyleSlant.Italic;

            // The typeface is looked up by family name with normal width and the chosen weight and
            // slant.
            return new SKFont()
            {
                Size = (float)fontSize,
                Typeface = SKTypeface.FromFamilyName(fontFamily, weight, SKFontStyleWidth.Normal, style),
                LinearMetrics = true,
                ForceAutoHinting = true
            };
        }

        public static SKTextAlign GetTextAlignment(TextAlignment textAlignment)
        {
            // Any value other than Left, Right or Center falls back to centered text.
            return textAlignment switch
            {
                TextAlignment.Left => SKTextAlign.Left,
                TextAlignment.Right => SKTextAlign.Right,
                TextAlignment.Center => SKTextAlign.Center,

                _ => SKTextAlign.Center
            };
        }
    }
}

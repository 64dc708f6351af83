/*
 * Converts the chart library's stroke, fill and gradient styles and its plain colors into
 * SkiaSharp paint objects, and maps its text alignment onto SkiaSharp's. Each paint method returns
 * a newly built SKPaint, so the caller owns and disposes it. Stroke variants copy the width and
 * may add a dash effect. Fill variants set only the color, and one builds a horizontal linear
 * gradient.
 */
using SkiaSharp;
using Landeno.PhotometrySuite.Charts.Abstractions.GfxBase;

namespace Landeno.PhotometrySuite.Gfx.Bitmap;

internal static class StyleExtensions
{
   internal static SKPaint GetStrokePaint(this IStrokeStyle strokeStyle, SKBlendMode blendMode = SKBlendMode.SrcOver, bool isAntialias = true)
   {
      var paint = new SKPaint
      {
         Style = SKPaintStyle.Stroke,
         Color = new SKColor(strokeStyle.StrokeColor.Color),
         StrokeWidth = (float)strokeStyle.Width,
         BlendMode = blendMode,
         IsAntialias = isAntialias
      };

      // A dash is applied only when both gap and solid are positive; a null DashArray makes both
      // comparisons false and leaves a solid line. For example, Solid 4 and Gap 2 give intervals
      // [4, 2], drawing 4 units on and 2 off, starting at phase 0.
      if (strokeStyle.DashArray?.Gap > 0 && strokeStyle.DashArray?.Solid > 0)
      {
         paint.PathEffect = SKPathEffect.CreateDash([(float)strokeStyle.DashArray.Solid, (float)strokeStyle.DashArray.Gap], 0);
      }

      return paint;
   }

   /// <summary>
   /// Only the fill color is read; the style's width and dash settings do not affect this paint.
   /// </summary>
   internal static SKPaint GetFillPaint(this StrokeAndFillStyle strokeAndFill, SKBlendMode blendMode = SKBlendMode.SrcOver, bool isAntialias = true)
   {
      var paint = new SKPaint
      {
         Style = SKPaintStyle.Fill,
         Color = new SKColor(strokeAndFill.FillColor.Color),
         IsAntialias = isAntialias,
         BlendMode = blendMode,
      };

      return paint;
   }

   /// <summary>
   /// Gradient must be non-null. The gradient runs along x from startPx to targetPx and is constant
   /// in y. With null positions the step colors are spaced evenly, and Repeat tiling restarts the
   /// gradient outside that span.
   /// </summary>
   internal static SKPaint GetFillPaintGradient(this StrokeAndFillStyle strokeAndFill, int startPx, int targetPx)
   {

      SKColor[] colors = new SKColor[strokeAndFill.Gradient!.Steps.Count];
      for (int i = 0; i < strokeAndFill.Gradient.Steps.Count; i++)
      {
         colors[i] = new SKColor(strokeAndFill.Gradient.Steps[i].color.Color);
      }

      // The shader supplies the colors, and the opaque black Color contributes only its full
      // alpha.
      SKPaint paint = new SKPaint
      {
         Style = SKPaintStyle.Fill,
         Color = SKColors.Black,
         IsAntialias = true,
         BlendMode = SKBlendMode.SrcOver,
         Shader = SKShader.CreateLinearGradient(new SKPoint(startPx, 0), new SKPoint(targetPx, 0),
            colors, null, SKShaderTileMode.Repeat)
      };

      return paint;
   }

   /// <summary>
   /// Same construction as the IStrokeStyle overload, here reading the stroke fields of a combined
   /// style.
   /// </summary>
   internal static SKPaint GetStrokePaint(this StrokeAndFillStyle strokeAndFill, SKBlendMode blendMode = SKBlendMode.SrcOver, bool isAntialias = true)
   {
      var paint = new SKPaint
      {
         Style = SKPaintStyle.Stroke,
         Color = new SKColor(strokeAndFill.StrokeColor.Color),
         StrokeWidth = (float)strokeAndFill.Width,
         BlendMode = blendMode,
         IsAntialias = isAntialias
      };

      if (strokeAndFill.DashArray?.Gap > 0 && strokeAndFill.DashArray?.Solid > 0)
      {
         paint.PathEffect = SKPathEffect.CreateDash([(float)strokeAndFill.DashArray.Solid, (float)strokeAndFill.DashArray.Gap], 0);
      }

      return paint;
   }

   internal static SKPaint GetFillPaint(this Core.DataInterface.DialColorWrapper color, SKBlendMode blendMode = SKBlendMode.SrcOver, bool isAntialias = true)
   {
      var paint = new SKPaint
      {
         Style = SKPaintStyle.Fill,
         Color = new SKColor(color.Color),
         IsAntialias = isAntialias,
         BlendMode = blendMode
      };
      return paint;
   }

   /// <summary>
   /// Style, width and blend mode keep SKPaint defaults, so this paint fills; dithering is enabled.
   /// </summary>
   internal static SKPaint GetPen(this Core.DataInterface.DialColorWrapper color)
      => new()
      {
         Color = new SKColor(color.Color),
         IsAntialias = true,
         IsDither = true
      };

   /// <summary>
   /// A bare color carries no width or dash, so the width is passed in and the line is always
   /// solid.
   /// </summary>
   internal static SKPaint GetStrokePaint(this Core.DataInterface.DialColorWrapper color, double strokeWidth, SKBlendMode blendMode = SKBlendMode.SrcOver, bool isAntialias = true)
   {
      var paint = new SKPaint
      {
         Style = SKPaintStyle.Stroke,
         Color = new SKColor(color.Color),
         StrokeWidth = (float)strokeWidth,
         BlendMode = blendMode,
         IsAntialias = isAntialias
      };

      return paint;
   }

   /// <summary>
   /// Any value other than the three listed falls back to Center.
   /// </summary>
   internal static SKTextAlign GetTextAlignment(this Core.DataInterface.TextAlignment textAlignment)
      => textAlignment switch
      {
         Core.DataInterface.TextAlignment.Right => SKTextAlign.Right,
         Core.DataInterface.TextAlignment.Left => SKTextAlign.Left,
         Core.DataInterface.TextAlignment.Center => SKTextAlign.Center,
         _ => SKTextAlign.Center
      };
}

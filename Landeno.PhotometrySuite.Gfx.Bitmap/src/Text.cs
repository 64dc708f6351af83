/*
 * Draws a text string inside a cell box. The text is measured, and an anchor point is chosen from
 * the box, the alignment, the origin flag and the padding. The canvas may be rotated and a
 * background filled before the text and any selected cell borders are drawn. A Height of exactly
 * zero switches to a box-less mode sized from the measured text. Clip, rotation and all other
 * canvas state are undone by Restore in the finally block.
 */
using System;
using System.Runtime.Versioning;
using Landeno.PhotometrySuite.Core.DataInterface;
using Landeno.PhotometrySuite.Core.MathFunctions;
using Landeno.PhotometrySuite.Gfx.Interface;
using Landeno.PhotometrySuite.Gfx.Interface.Base;
using SkiaSharp;

namespace Landeno.PhotometrySuite.Gfx.Bitmap
{
    [SupportedOSPlatform("windows")]
    public sealed class Text : Interface.Base.Text
    {
        public Text(
            string content, double x, double y, double width, double height, TextStyle style, bool rotate,
            IClipPath clipPath)
            : base(content, x, y, width, height, style, rotate, clipPath)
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

                using var pen = StrokesAndFillingsFactory.GetPen(FontColor);
                using var font = StrokesAndFillingsFactory.GetFont(FontSize, FontFamily, FontWeight, FontType);

                var textAlignment = StrokesAndFillingsFactory.GetTextAlignment(TextAlignment);

                // textBounds gives the measured glyph extent; its Height drives the cell size in
                // box-less mode and the vertical offsets below.
                font.MeasureText(Content, out var textBounds);

                // In cell mode the baseline sits at three quarters of the cell and x at its
                // center: Y = 100, Height = 20, X = 10 and Width = 80 give (50, 115). With Height
                // zero, x is X and y is Y plus half the text height.
                var cellHeight = Height.Equals(0) ? textBounds.Height : (float)Height;
                var y = Height.Equals(0) ? (float)Y + (textBounds.Height / 2) : (float)(Y + (0.75 * cellHeight));
                var x = Height.Equals(0) ? (float)X : (float)(X + (Width / 2));

                // A bottom origin pushes the baseline down by one text height.
                if (BoxOrigin.HasFlag(BoxOrigin.Bottom))
                {
                    y += textBounds.Height;
                }

                var point = new SKPoint(x, y);
                var origin = new SKPoint((float)X, (float)Y);
                var width = (float)Width;

                if (Rotate)
                {
                    // The rotation of -90 degrees, about the anchor raised by half the text
                    // height, stays in effect for the background, text and frame drawn afterwards.
                    canvas.RotateDegrees(-90, point.X, point.Y - textBounds.Height / 2);
                }

                if (Background != LandenoColors.Transparent)
                {
                    using var skPaint = StrokesAndFillingsFactory.GetFillPaint(Background);
                     
                    // The background covers the whole cell from (X, Y), width by cellHeight, and
                    // is drawn before the text so the text stays on top.
                    using (var path = new SKPath())
                    {
                        path.FillType = SKPathFillType.Winding;
                        path.MoveTo(origin);
                        path.LineTo(origin.X + width, origin.Y);
                        path.LineTo(origin.X + width, origin.Y + cellHeight);
                        path.LineTo(origin.X, origin.Y + cellHeight);
                        path.LineTo(origin);
                        path.Close();

                        canvas.DrawPath(path, skPaint);
                    }
                }

                // Horizontal and vertical alignment apply only in cell mode; box-less text keeps
                // its x and y.
                if (!Height.Equals(0))
                {
                    switch (TextAlignment)
                    {
                        case TextAlignment.Left:
                            // This puts the anchor at X + FrameThickness + 1, for example 12 for X
                            // = 10 and frame 1; the Right case gives X + Width - FrameThickness.
                            point.X = (float)(point.X - (width / 2) + FrameThickness + 1);
                            break;
                        case TextAlignment.Right:
                            point.X = (float)(point.X + (width / 2) - FrameThickness);
                            break;
                        default:
                            break;
                    }

                    switch (VerticalTextAlignment)
                    {
                        case VerticalTextAlignment.Top:
                            // With Y = 100, cellHeight = 20, text height 10 and frame 1, Top moves
                            // the baseline from 115 to 113, and Bottom moves it to 120.
                            point.Y = (float)(point.Y - (cellHeight / 2) + (textBounds.Height / 2) + FrameThickness + 2);
                            break;
                        case VerticalTextAlignment.Center:
                            break;
                        case VerticalTextAlignment.Bottom:
                            point.Y = (float)(point.Y + (cellHeight / 2) - (textBounds.Height / 2) - FrameThickness + 1);
                            break;
                        default:
                            break;
                    }
                }

                // Left and top padding push the text right and down; right and bottom padding pull
                // it left and up.
                point.X += (float)Padding.Left;
                point.Y += (float)Padding.Top;

                point.X -= (float)Padding.Right;
                point.Y -= (float)Padding.Bottom;

                canvas.DrawText(Content, point, textAlignment, font, pen);

                if (!DrawCellFrame.Equals(DrawCellFrame.None))
                {
                    using var framePaint = StrokesAndFillingsFactory.GetStrokePaint(FrameColor, FrameThickness);
                    // Each border line runs half a thickness past the cell corners so adjoining
                    // edges overlap without a notch: with thickness 2 they extend by 1.
                    var t = (float)FrameThickness / 2;

                    if (DrawCellFrame.HasFlag(DrawCellFrame.Left))
                    {
                        canvas.DrawLine(origin.X, origin.Y - t, origin.X, origin.Y + cellHeight + t, framePaint);
                    }

                    if (DrawCellFrame.HasFlag(DrawCellFrame.Top))
                    {
                        canvas.DrawLine(origin.X - t, origin.Y, origin.X + width + t, origin.Y, framePaint);
                    }

                    if (DrawCellFrame.HasFlag(DrawCellFrame.Right))
                    {
                        canvas.DrawLine(
                            origin.X + width,
                            origin.Y - t,
                            origin.X + width,
                            origin.Y + cellHeight + t,
                            framePaint);
                    }

                    if (DrawCellFrame.HasFlag(DrawCellFrame.Bottom))
                    {
                        canvas.DrawLine(
                            origin.X - t,
                            origin.Y + cellHeight,
                            origin.X + width + t,
                            origin.Y + cellHeight,
                            framePaint);
                    }
                }
            }
            finally
            {
                canvas.Restore();
            }
        }
    }
}

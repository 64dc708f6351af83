/*
 * Draws one line of text. The font size is scaled by 96/DPI and the font is fetched from GdiCache,
 * then the string is measured so it can be centred vertically on Y, or placed with its top at Y
 * for a BottomLeft origin. It then draws either a vertical run or horizontal text over an optional
 * background box.
 */
using Landeno.PhotometrySuite.Gfx.Interface;
using Landeno.PhotometrySuite.Gfx.Interface.Base;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace Landeno.PhotometrySuite.Gfx.Gdi
{
	public sealed class Text : Interface.Base.Text
	{
		/// <summary>
		/// The StringFormats are static and shared by every Text instance, so they must not be
		/// modified per draw.
		/// </summary>
		private static readonly StringFormat LeftAligned = new StringFormat
		{
			Alignment = StringAlignment.Near
		};


		private static readonly StringFormat RightAligned = new StringFormat
		{
			Alignment = StringAlignment.Far
		};

		private static readonly StringFormat CenterAligned = new StringFormat
		{
			Alignment = StringAlignment.Center
		};

		private static readonly StringFormat VerticalAligned = new StringFormat
		{
			FormatFlags = StringFormatFlags.DirectionVertical
		};

		/// <summary>
		/// This unit is passed to the font cache with the size, so FontSize is interpreted in it;
		/// the default is Point.
		/// </summary>
		private readonly System.Drawing.GraphicsUnit _graphicsUnit;
		
		public Text(string content, double x, double y, double width, double fontSize, string fontFamily, System.Drawing.Color background, System.Drawing.Color fontColor, System.Drawing.GraphicsUnit graphicsUnit = System.Drawing.GraphicsUnit.Point, FontWeight fontWeight = FontWeight.Normal, TextAlignment textAlignment = TextAlignment.Left, BoxOrigin origin = BoxOrigin.TopLeft, bool rotate = false, IClipPath clipPath = null) :
			base(content, x, y, width, fontSize, fontFamily, background, fontColor, fontWeight, textAlignment, origin, rotate, clipPath)
		{
			_graphicsUnit = graphicsUnit;
		}

		public override void Draw(IGfxDevice gfx)
		{
			SolidBrush brush = null;
			SolidBrush rectColor = null;
			try
			{

				brush = new SolidBrush(FontColor.ToGdi());

				Graphics target = (Graphics)gfx.Device;

				// The factor is 1 at 96 DPI; at 144 DPI it is 2/3, so size 12 becomes 8, and a
				// point-based font then covers the same device pixels as at 96 DPI.
				float fontConversion = (96.0f / target.DpiY);

				// The font comes from GdiCache and is not disposed here.
				Font font = GdiCache.GetFontFromCache((float) FontSize *fontConversion, FontFamily, TransformFontWeight(FontWeight), _graphicsUnit);

				SizeF size = target.MeasureString(Content, font);

				// By default the text is centred vertically on Y: Y=100 with a measured height of
				// 20 gives a top of 90.
				float calcY = (float) Y - size.Height/2.0f;
				if (BoxOrigin.HasFlag(BoxOrigin.BottomLeft))
				{
					calcY = (float) Y;
				}

				if (Rotate)
				{
					// The vertical run is centred on X,Y by offsetting by half the measured height
					// horizontally and half the measured width vertically; this branch ignores the
					// background and the alignment.
					target.DrawString(Content, font, brush, (float)X - size.Height / 2.0f, (float)Y - size.Width/2.0f, VerticalAligned);
				}
				else
				{
					if (Background.ToGdi() != Color.Transparent)
					{
						rectColor = new SolidBrush(Background.ToGdi());

						target.FillRectangle(rectColor, GetXPosForTextBackground(size), calcY, size.Width, size.Height);
					}
					// With a point origin, GDI+ alignment makes Near start the text at X, Far end
					// it at X and Center centre it on X. The background box follows BoxOrigin
					// instead, so the two must agree for the box to sit behind the text.
					target.DrawString(Content, font, brush, (float) X, calcY, TransformAlignment(TextAlignment));
				}
			}
			finally
			{
				brush?.Dispose();
				rectColor?.Dispose();
			}
		}

		/// <summary>
		/// Gives the box's left edge: X for the left origins, X minus the width for TopRight, and
		/// centred otherwise, so X=50 with width 40 gives 30.
		/// </summary>
		private float GetXPosForTextBackground(SizeF size)
		{
			switch (BoxOrigin)
			{
				case BoxOrigin.TopLeft:
				case BoxOrigin.BottomLeft:
					return (float)X;
				case BoxOrigin.TopRight:
					return (float)X - size.Width;
				default:
					return (float)X -size.Width/2;
			}
		}

		/// <summary>
		/// Only Normal maps to Regular; any other weight renders bold.
		/// </summary>
		private FontStyle TransformFontWeight(FontWeight weight)
		{
			switch (weight)
			{
				case FontWeight.Normal:
					return FontStyle.Regular;
				default:
					return FontStyle.Bold;
			}
		}

		/// <summary>
		/// Right maps to Far, and any value other than Left or Right falls back to centred.
		/// </summary>
		private StringFormat TransformAlignment(TextAlignment textAlignment)
		{
			switch (textAlignment)
			{
				case TextAlignment.Left:
					return LeftAligned;
				case TextAlignment.Right:
					return RightAligned;
				default:
					return CenterAligned;
			}
		}
	}
}

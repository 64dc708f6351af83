using System.Drawing;

namespace Landeno.PhotometrySuite.Gfx.Gdi
{
	internal static class ColorExtension
	{
		/// <summary>
		/// The style colours as GDI+ colours. A transparent white comes back as Color.Transparent, so
		/// that the comparisons with Color.Transparent hold (GDI+ colours compare by name too).
		/// </summary>
		public static Color ToGdi(this DialColorWrapper color)
		{
			var gdiColor = Color.FromArgb(color.Alpha, color.Red, color.Green, color.Blue);
			return gdiColor.ToArgb() == Color.Transparent.ToArgb() ? Color.Transparent : gdiColor;
		}
	}
}

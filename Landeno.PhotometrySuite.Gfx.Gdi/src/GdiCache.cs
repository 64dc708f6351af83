using System.Collections.Generic;
using System.Drawing;

namespace Landeno.PhotometrySuite.Gfx.Gdi
{
	/// <summary>
	/// Keeps one Font per size, family, style and unit, so texts drawn with the same font share it.
	/// The fonts live as long as the process; callers must not dispose them.
	/// </summary>
	internal static class GdiCache
	{
		private static readonly Dictionary<(float, string, FontStyle, GraphicsUnit), Font> Fonts =
			new Dictionary<(float, string, FontStyle, GraphicsUnit), Font>();

		public static Font GetFontFromCache(float size, string family, FontStyle style, GraphicsUnit unit)
		{
			var key = (size, family, style, unit);
			lock (Fonts)
			{
				if (!Fonts.TryGetValue(key, out var font))
				{
					font = new Font(family, size, style, unit);
					Fonts.Add(key, font);
				}

				return font;
			}
		}
	}
}

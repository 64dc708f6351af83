using System.Text;

using Landeno.PhotometrySuite.Gfx.Interface;

namespace Landeno.PhotometrySuite.Gfx.Svg
{
    internal static class ClipPathExtension
    {
        /// <summary>
        /// A clipped shape writes its clip path just before itself, as the EPS back end does, and
        /// refers to it with the returned clip-path attribute. Without a clip path nothing is written.
        /// </summary>
        public static string AppendTo(this IClipPath clipPath, StringBuilder builder)
        {
            if (clipPath == null)
            {
                return string.Empty;
            }

            builder.AppendLine($"<defs>{clipPath.Transform()}</defs>");
            return $" clip-path='url(#{clipPath.Id})'";
        }
    }
}

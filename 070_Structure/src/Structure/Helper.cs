using System.IO;
using System.Linq;

namespace Structure
{
    public static class Helper
    {
        public static void Bytes2File(byte[] content, string path) => System.IO.File.WriteAllBytes(path, content);

        public static System.Drawing.Image Bytes2Image(byte[] content)
        {
            using (var stream = new MemoryStream(content))
            using (var image = System.Drawing.Image.FromStream(stream))
                return new System.Drawing.Bitmap(image);
        }

        /// <summary>A file name made of a text: characters no file name may hold become '_', ends trimmed of blanks and dots.</summary>
        public static string CreateProperFileName(string name)
        {
            var invalid = Path.GetInvalidFileNameChars().Concat(new[] { '<', '>', ':', '"', '/', '\\', '|', '?', '*' }).ToArray();
            var chars = (name ?? string.Empty).Select(c => invalid.Contains(c) || char.IsControl(c) ? '_' : c).ToArray();
            return new string(chars).Trim().TrimEnd('.');
        }
    }
}

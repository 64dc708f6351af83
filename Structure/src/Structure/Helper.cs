/*
 * Small conversions shared by the code: bytes to a file, bytes to an in-memory image, an LDT/IES
 * file to a bare polar chart image, and any text to a usable file name. GetLdcImage renders the
 * chart as PNG bytes and passes them through Bytes2Image, so every image it returns is detached
 * from its source stream.
 */
using System.IO;
using System.Linq;

namespace Structure
{
    public static class Helper
    {
        public static void Bytes2File(byte[] content, string path) => System.IO.File.WriteAllBytes(path, content);

        public static System.Drawing.Image Bytes2Image(byte[] content)
        {
            // The Bitmap copy lets both the stream and the decoded image be disposed here, since
            // an image from Image.FromStream needs its stream open for as long as it lives.
            using (var stream = new MemoryStream(content))
            using (var image = System.Drawing.Image.FromStream(stream))
                return new System.Drawing.Bitmap(image);
        }

        /// <summary>The bare polar LDC (curves only) of an LDT/IES file's bytes, drawn square, picWidth pixels wide.</summary>
        public static System.Drawing.Image GetLdcImage(byte[] content, int picWidth)
        {
            using (var stream = new MemoryStream(content))
            {
                var settings = Landeno.PhotometrySuite.Charts.Module.ChartSettings.CreateForPolarLdc();
                settings.Dimensions = new Landeno.PhotometrySuite.Charts.DataInterface.CanvasSize(picWidth, picWidth);
                settings.ShowPlanesLegend = false;
                settings.ShowLegend = false;
                settings.ShowAngles = false;
                settings.ShowIntensities = false;
                var data = Landeno.PhotometrySuite.Import.Module.CreatePhotometryParser().Parse(stream);
                var chart = Landeno.PhotometrySuite.Charts.Module.Charts.CreatePolarLdcChart(data, settings);
                var format = Landeno.PhotometrySuite.Gfx.Factory.GfxFormat.Png;
                return Bytes2Image(new Landeno.PhotometrySuite.Gfx.Factory.GfxFactory(format).SaveToByteArray(chart.Create(format)));
            }
        }

        /// <summary>A file name made of a text: characters no file name may hold become '_', ends trimmed of blanks and dots.</summary>
        public static string CreateProperFileName(string name)
        {
            // The Windows characters are added because GetInvalidFileNameChars differs by
            // platform; duplicates in the array do no harm.
            var invalid = Path.GetInvalidFileNameChars().Concat(new[] { '<', '>', ':', '"', '/', '\\', '|', '?', '*' }).ToArray();
            var chars = (name ?? string.Empty).Select(c => invalid.Contains(c) || char.IsControl(c) ? '_' : c).ToArray();
            // Blanks are trimmed first, then trailing dots: " a/b?. " becomes " a_b_. " after
            // replacing, then "a_b_." and finally "a_b_".
            return new string(chars).Trim().TrimEnd('.');
        }
    }
}

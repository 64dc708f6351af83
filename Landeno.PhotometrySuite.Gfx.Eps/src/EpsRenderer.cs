using System.Text;
using Landeno.PhotometrySuite.Charts.Abstractions.GfxBase;
using Landeno.PhotometrySuite.Charts.Abstractions.Interfaces;

namespace Landeno.PhotometrySuite.Gfx.Eps;

/// <summary>
/// The whole document is built as text in memory and written once as UTF-8.
/// </summary>
public sealed class EpsRenderer : IRenderer
{
    /// <summary>
    /// Attempts to save the chart to an EPS (Encapsulated PostScript) stream.
    /// </summary>
    /// <param name="chart">The chart to be saved.</param>
    /// <param name="stream">The stream to save the EPS data to.</param>
    /// <returns>True if the save operation is successful; otherwise, false.</returns>
    public bool TrySaveToStream(IChart chart, Stream stream)
    {
        // Every exception becomes false, including an invalid path or a file that already exists.
        try
        {
            SaveToStream(chart, stream);
            return true;
        }
        catch (Exception)
        {
            return false;
        }
    }

    /// <summary>
    /// Attempts to save the chart to a byte array.
    /// </summary>
    /// <param name="chart">The chart to save.</param>
    /// <param name="byteArray">When this method returns, contains the byte array representation of the chart, if the save operation succeeded; otherwise, <c>null</c>.</param>
    /// <returns><c>true</c> if the save operation succeeded; otherwise, <c>false</c>.</returns>
    public bool TrySaveToByteArray(IChart chart, out byte[] byteArray)
    {
        try
        {
            byteArray = SaveToByteArray(chart);
            return true;
        }
        catch (Exception)
        {
            byteArray = null;
            return false;
        }
    }

    /// <summary>
    /// Attempts to save the chart to a file.
    /// </summary>
    /// <param name="chart">The chart to save.</param>
    /// <param name="filepath">The path of the file where the chart will be saved.</param>
    /// <param name="overrideFile">If set to <c>true</c>, an existing file will be overridden.</param>
    /// <returns>True if the save operation is successful; otherwise, false.</returns>
    public bool TrySaveToFile(IChart chart, string filepath, bool overrideFile)
    {
        try
        {
            SaveToFile(chart, filepath, overrideFile);
            return true;
        }
        catch (Exception)
        {
            return false;
        }
    }

    /// <summary>
    /// Saves the chart as an EPS (Encapsulated PostScript) format to the given stream.
    /// </summary>
    /// <param name="chart">The chart instance to be saved.</param>
    /// <param name="stream">The stream to write the EPS data to.</param>
    public void SaveToStream(IChart chart, Stream stream)
    {
        // Create runs on every save, so the canvas is rebuilt before each conversion.
        chart.Create();
        var epsText = ConvertCanonicalToEps(chart.Canvas);
        var output = Encoding.UTF8.GetBytes(epsText);
        // The data is written at the stream's current position and the stream is left open. The
        // caller owns it.
        stream.Write(output, 0, output.Length);
    }

    /// <summary>
    /// Saves the chart data as an EPS (Encapsulated PostScript) byte array.
    /// </summary>
    /// <param name="chart">The chart object to be converted and saved.</param>
    /// <returns>A byte array representing the EPS file.</returns>
    public byte[] SaveToByteArray(IChart chart)
    {
        using var memoryStream = new MemoryStream();
        SaveToStream(chart, memoryStream);
        // ToArray copies the whole buffer regardless of the stream position.
        return memoryStream.ToArray();
    }

    /// <summary>
    /// Saves the chart data as an EPS (Encapsulated PostScript) to a file.
    /// </summary>
    /// <param name="chart">The chart object to be saved.</param>
    /// <param name="filepath">The file path to save the EPS file.</param>
    /// <param name="overrideFile">If <c>true</c>, overrides the existing file; otherwise, throws an exception if the file already exists.</param>
    /// <exception cref="System.ArgumentException">Thrown when the file path is null or empty string, or if the file already exists and overrideFile is false.</exception>
    public void SaveToFile(IChart chart, string filepath, bool overrideFile)
    {
        // A null or empty path and a refused overwrite both raise the same ArgumentException.
        if (string.IsNullOrEmpty(filepath) || (!overrideFile && File.Exists(filepath)))
        {
            throw new ArgumentException($"The specified file path '{filepath}' is invalid or the file already exists and overrideFile is set to false.");
        }

        // File.Create truncates an existing file. This is only reached when overrideFile is true
        // or the file does not exist.
        using var fileStream = File.Create(filepath);
        SaveToStream(chart, fileStream);
    }

    internal static string ConvertCanonicalToEps(IViewport viewport)
    {
        var viewportHeight = viewport.ViewBoxHeight;
        var eps = new StringBuilder();

        // The order matters. Fonts and procedures must be defined before any shape uses them, and
        // the page clip must be set before the data.
        AppendHeader(eps, viewport);
        AppendFontDefinitions(eps);
        AppendFunctionDefinitions(eps);
        AppendClipPath(eps, viewport);
        AppendData(eps, viewport, viewportHeight);

        // This gr closes the gs opened in AppendClipPath, and then the page is shown.
        eps.Append("gr sp");
        return eps.ToString();
    }

    private static void AppendHeader(StringBuilder builder, IViewport viewport)
    {
        builder.AppendLine("%!PS-Adobe-3.0 EPSF-3.0");
        builder.AppendLine("%%Document-Fonts: Tahoma");
        builder.AppendLine(string.Format(System.Globalization.CultureInfo.InvariantCulture, "%%BoundingBox: {0} {1} {2} {3}", viewport.ViewBoxX, viewport.ViewBoxY, viewport.ViewBoxWidth, viewport.ViewBoxHeight));
        builder.AppendLine("%%Creator: Sample Vendor Ltd");
        builder.AppendLine($"%%CreationDate: {DateTime.Now:yyyy-MMM-dd}");
        builder.AppendLine("%%Pages: 1");
        builder.AppendLine("%%LanguageLevel: 1");
        builder.AppendLine("%%EndComments");
        builder.AppendLine("%%BeginProlog");
        builder.AppendLine("%%EndProlog");
        builder.AppendLine("0.0000 0.0000 0.0000 setrgbcolor");
        builder.AppendLine("save");
        builder.AppendLine("true setoverprint");
    }

    private static void AppendFontDefinitions(StringBuilder builder)
    {
        builder.AppendLine("%Font definitions");
        // Each line copies a Helvetica font dictionary except its FID, swaps in ISOLatin1Encoding
        // and registers the copy under a new name. This way the octal escapes from
        // TransformContent select Latin-1 glyphs.
        builder.AppendLine("/Helvetica findfont dup length dict begin {1 index /FID ne {def} {pop pop} ifelse} forall /Encoding ISOLatin1Encoding def currentdict end /HelveticaIL1 exch definefont pop");
        builder.AppendLine("/Helvetica-Oblique findfont dup length dict begin {1 index /FID ne {def} {pop pop} ifelse} forall /Encoding ISOLatin1Encoding def currentdict end /HelveticaIL1-Oblique exch definefont pop");
        builder.AppendLine("/Helvetica-Bold findfont dup length dict begin {1 index /FID ne {def} {pop pop} ifelse} forall /Encoding ISOLatin1Encoding def currentdict end /HelveticaIL1-Bold exch definefont pop");
        builder.AppendLine("");
    }

    private static void AppendFunctionDefinitions(StringBuilder builder)
    {
        builder.AppendLine("% Function definitions");
        // dup keeps the string on the stack for the following show. The point moves left by half
        // of the string's width, or by all of it.
        builder.AppendLine("/align-center { dup stringwidth pop -2 div 0 rmoveto } def");
        builder.AppendLine("/align-right { dup stringwidth pop -1 div 0 rmoveto } def");
        builder.AppendLine("/gs { gsave } bind def");
        builder.AppendLine("/gr { grestore } bind def");
        builder.AppendLine("/np { newpath } bind def");
        builder.AppendLine("/npmt { np moveto } bind def");
        builder.AppendLine("/s { show } bind def");
        builder.AppendLine("/cp { closepath } bind def");
        builder.AppendLine("/sk { stroke } bind def");
        builder.AppendLine("/fi { fill } bind def");
        builder.AppendLine("/srgb { setrgbcolor } bind def");
        builder.AppendLine("/sf { selectfont } bind def");
        builder.AppendLine("/lto { lineto } bind def");
        builder.AppendLine("/rlt { rlineto } bind def");
        builder.AppendLine("/slw { setlinewidth } bind def");
        builder.AppendLine("/rs { restore } bind def");
        builder.AppendLine("/sp { showpage } bind def");
        builder.AppendLine("/rectangle { npmt rlt rlt rlt rlt cp } bind def");
        builder.AppendLine("/line { npmt lto cp } bind def");
        builder.AppendLine();
    }

    private static void AppendClipPath(StringBuilder builder, IViewport viewport)
    {
        builder.AppendLine("% Clipping");
        builder.AppendLine(string.Format(
            System.Globalization.CultureInfo.InvariantCulture,
            "gs " +
            "0 {0} -{1} 0 0 -{2} {3} 0 {4} {5} rectangle " +
            "gs sk gr " +
            "clip",
            viewport.ViewBoxHeight,
            viewport.ViewBoxWidth,
            viewport.ViewBoxHeight,
            viewport.ViewBoxWidth,
            viewport.ViewBoxX,
            viewport.ViewBoxHeight));
    }

    private static void AppendData(StringBuilder builder, IViewport viewport, double viewportHeight)
    {
        builder.AppendLine();
        builder.AppendLine("% Data");

        // Children are drawn in list order, so later ones paint over earlier ones. Images produce
        // no output.
        foreach (var drawable in viewport.Childrens)
        {
            switch (drawable)
            {
                case Circle circle:
                    builder.DrawCircle(circle, viewportHeight);
                    break;
                case RectangleShape rectangle:
                    builder.DrawRectangle(rectangle, viewportHeight);
                    break;
                case Line line:
                    builder.DrawLine(line, viewportHeight);
                    break;
                case Text text:
                    // The width is truncated to int, so 499.7 becomes 499.
                    builder.DrawText(text, viewportHeight, (int)viewport.ViewBoxWidth);
                    break;
                case Image:
                    break;
                case Polygon polygon:
                    builder.DrawPolygon(polygon, viewportHeight);
                    break;
                case Polyline polyline:
                    builder.DrawPolyline(polyline, viewportHeight);
                    break;
            }
        }
    }
}

/*
 * Renders a chart as a XAML UserControl document and writes it to a stream, a byte array or a
 * file. Every output path ends in SaveToStream, which has the chart build its canvas and
 * serialises that canvas through ConvertCanonicalToXaml. That method in turn calls the
 * StringBuilder drawing extensions once per shape. The Try variants wrap the same calls and turn
 * any exception into a false result.
 */
using System.Text;

using Landeno.PhotometrySuite.Charts.Abstractions.GfxBase;
using Landeno.PhotometrySuite.Charts.Abstractions.Interfaces;

namespace Landeno.PhotometrySuite.Gfx.Xaml;

public sealed class XamlRenderer : IRenderer
{
    public bool TrySaveToStream(IChart chart, Stream stream)
    {
        // Any exception from building, converting or writing is swallowed and reported only as
        // false.
        try
        {
            SaveToStream(chart, stream);
            return true;
        }
        catch
        {
            return false;
        }
    }

    public bool TrySaveToByteArray(IChart chart, out byte[] byteArray)
    {
        try
        {
            byteArray = SaveToByteArray(chart);
            return true;
        }
        catch
        {
            // The out parameter must be assigned on every path, so a failure yields null.
            byteArray = null;
            return false;
        }
    }

    public bool TrySaveToFile(IChart chart, string filepath, bool overrideFile)
    {
        try
        {
            SaveToFile(chart, filepath, overrideFile);
            return true;
        }
        catch
        {
            return false;
        }
    }

    public void SaveToStream(IChart chart, Stream stream)
    {
        // Create is called before Canvas is read on every save, including each call made through
        // the byte-array and file variants.
        chart.Create();
        var convertedChart = ConvertCanonicalToXaml(chart.Canvas);
        // Encoding.UTF8.GetBytes emits no byte order mark, so the output starts directly with the
        // XML declaration and its utf-8 encoding attribute.
        var bytes = Encoding.UTF8.GetBytes(convertedChart);
        stream.Write(bytes, 0, bytes.Length);
    }

    public byte[] SaveToByteArray(IChart chart)
    {
        using var stream = new MemoryStream();

        SaveToStream(chart, stream);

        return stream.ToArray();
    }

    public void SaveToFile(IChart chart, string filepath, bool overrideFile)
    {
        // A null or empty path, or an existing file when overwriting is not allowed, is rejected
        // before anything is created. Otherwise File.Create replaces any existing file.
        if (string.IsNullOrEmpty(filepath) || (overrideFile == false && File.Exists(filepath)))
            throw new ArgumentException($"The specified file path '{filepath}' is invalid or the file already exists and overrideFile is set to false.");

        using var stream = File.Create(filepath);

        SaveToStream(chart, stream);
    }

    internal static string ConvertCanonicalToXaml(IViewport viewport)
    {
        var builder = new StringBuilder();

        builder.AppendLine("<?xml version='1.0' encoding='utf-8'?>");
        builder.AppendLine("<UserControl xmlns='http://schemas.microsoft.com/winfx/2006/xaml/presentation'\nxmlns:x='http://schemas.microsoft.com/winfx/2006/xaml'>");

        // The canvas takes the viewport's view box size and clips its children to those bounds.
        builder.AppendLine(string.Format(System.Globalization.CultureInfo.InvariantCulture, "<Canvas SnapsToDevicePixels='True' ClipToBounds='True' Width='{0}' Height='{1}'>", viewport.ViewBoxWidth, viewport.ViewBoxHeight));

        builder.AppendLine("<Canvas.Resources>");
        // Null definitions are skipped, and so is any definition whose transform returns null or
        // empty text.
        foreach (var definition in viewport.Definitions.Where(def => def != null))
        {
            var definitionBuilder = definition.Transform();
            var transformedDefinition = definitionBuilder?.ToString();

            if (!string.IsNullOrEmpty(transformedDefinition))
            {
                builder.AppendLine(transformedDefinition);
            }
        }
        builder.AppendLine("</Canvas.Resources>");

        // Children are written in sequence, so later ones render above earlier ones. Types are
        // tested in the order shown and the first match wins; a child matching none of them
        // produces no output.
        foreach (var children in viewport.Childrens)
        {
            if (children is Circle circle)
            {
                builder.DrawCircle(circle);
            }
            else if (children is RectangleShape rect)
            {
                builder.DrawRectangle(rect);
            }
            else if (children is Line line)
            {
                builder.DrawLine(line);
            }
            else if (children is Text text)
            {
                builder.DrawText(text);
            }
            else if (children is Image image)
            {
                builder.DrawImage(image);
            }
            else if (children is Polygon polygon)
            {
                builder.DrawPolygon(polygon);
            }
            else if (children is Polyline polyline)
            {
                builder.DrawPolyline(polyline);
            }
        }

        builder.Append("</Canvas>\n</UserControl>");

        return builder.ToString();
    }
}

using System.Text;
using Landeno.PhotometrySuite.Core.Interfaces;

namespace Landeno.PhotometrySuite.Export.Public;

/// <summary>
/// Writes a photometry data set as an IES LM-63 file.
/// </summary>
public interface IIesExport
{
    string ExportAsText(IPhotometryData data, Encoding encoding);

    byte[] ExportAsByteArray(IPhotometryData data, Encoding encoding);

    void ExportAsFile(IPhotometryData data, string path, Encoding encoding);
}

using System.Text;
using Landeno.PhotometrySuite.Core.Interfaces;

namespace Landeno.PhotometrySuite.Export.Public;

/// <summary>
/// Writes a photometry data set as an EULUMDAT (LDT) file.
/// </summary>
public interface ILdtExport
{
    string ExportAsText(IPhotometryData data, Encoding encoding);

    byte[] ExportAsByteArray(IPhotometryData data, Encoding encoding);

    void ExportAsFile(IPhotometryData data, string path, Encoding encoding);
}

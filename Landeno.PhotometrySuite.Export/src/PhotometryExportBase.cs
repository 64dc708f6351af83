using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using Landeno.PhotometrySuite.Core.Enums;
using Landeno.PhotometrySuite.Core.Interfaces;

namespace Landeno.PhotometrySuite.Export;

/// <summary>
/// What both writers share: the text is built by the format, bytes and files are made from it
/// (without a byte order mark), numbers are written with the invariant culture.
/// </summary>
public abstract class PhotometryExportBase
{
    protected const string NewLine = "\r\n";

    protected const double AngleTolerance = 1e-6;

    public abstract string ExportAsText(IPhotometryData data, Encoding encoding);

    public byte[] ExportAsByteArray(IPhotometryData data, Encoding encoding) => encoding.GetBytes(ExportAsText(data, encoding));

    public void ExportAsFile(IPhotometryData data, string path, Encoding encoding) => File.WriteAllBytes(path, ExportAsByteArray(data, encoding));

    protected static string Format(double value, string format = "0.####") => value.ToString(format, CultureInfo.InvariantCulture);

    /// <summary>One line of text: line breaks inside become blanks.</summary>
    protected static string Text(string value) => (value ?? string.Empty).Replace("\r\n", " ").Replace('\r', ' ').Replace('\n', ' ');

    /// <summary>
    /// The indices of the C planes a file of the given symmetry holds, in the order it holds
    /// them: none all planes, rotational symmetry C0, C0-C180 the planes C0 to C180, C90-C270 the
    /// planes C270 to C360 and C0 to C90, both planes C0 to C90.
    /// </summary>
    protected static int[] StoredPlanes(double[] cAngles, LdtSymmetry symmetry)
    {
        var indices = Enumerable.Range(0, cAngles.Length);
        return symmetry switch
        {
            LdtSymmetry.Symmetry1 => cAngles.Length > 0 ? new[] { 0 } : Array.Empty<int>(),
            LdtSymmetry.Symmetry2 => indices.Where(c => cAngles[c] <= 180 + AngleTolerance).ToArray(),
            LdtSymmetry.Symmetry3 => indices.Where(c => cAngles[c] >= 270 - AngleTolerance)
                .Concat(indices.Where(c => cAngles[c] <= 90 + AngleTolerance)).ToArray(),
            LdtSymmetry.Symmetry4 => indices.Where(c => cAngles[c] <= 90 + AngleTolerance).ToArray(),
            _ => indices.ToArray(),
        };
    }

    /// <summary>The intensities (cd/klm) of plane <paramref name="c"/>.</summary>
    protected static IEnumerable<double> Plane(double[] intensities, int gCount, int c) => intensities.Skip(c * gCount).Take(gCount);
}

using System.Collections.Generic;
using System.Linq;
using System.Text;
using Landeno.PhotometrySuite.Core.Enums;
using Landeno.PhotometrySuite.Core.Interfaces;
using Landeno.PhotometrySuite.Export.Enums;
using Landeno.PhotometrySuite.Export.Public;

namespace Landeno.PhotometrySuite.Export;

/// <summary>
/// Writes an IES LM-63-2002 file of photometric type C in metres: keywords, TILT=NONE, the lamp
/// and dimension lines, the vertical and horizontal angles and the candela values of the planes
/// the symmetry keeps (a full distribution ends with the 360° plane). Relative data keeps its lamp
/// count and lumens per lamp, absolute data is written with -1 lumens.
/// </summary>
public class IesExport : PhotometryExportBase, IIesExport
{
    private const int ValuesPerLine = 10;

    private readonly ReferenceSystem _referenceSystem;

    public IesExport(ReferenceSystem referenceSystem)
    {
        _referenceSystem = referenceSystem;
    }

    public override string ExportAsText(IPhotometryData data, Encoding encoding)
    {
        var model = data.ChangeModel;
        var metadata = model.Metadata;
        var leo = data.ReadModel.Leos[0];
        var equipment = data.Equipments[0];
        var cAngles = data.CAngles;
        var gAngles = data.GAngles;
        var intensities = data.Intensities;
        var totalFlux = leo.Photometry.LightDistribution.TotalFlux;

        var lines = new List<string> { "IESNA:LM-63-2002" };
        AddKeyword(lines, "TEST", metadata.ReportNumber);
        AddKeyword(lines, "TESTLAB", metadata.Laboratory);
        AddKeyword(lines, "TESTDATE", metadata.MeasuringDate);
        AddKeyword(lines, "ISSUEDATE", metadata.DateAndOperator);
        AddKeyword(lines, "MANUFAC", model.Manufacturer);
        AddKeyword(lines, "LUMCAT", model.ProductNumber);
        AddKeyword(lines, "LUMINAIRE", model.ProductName);
        AddKeyword(lines, "LAMP", equipment.LampName);
        AddKeyword(lines, "BALLAST", equipment.BallastDesignation);
        AddKeyword(lines, "OTHER", metadata.FileInfos);
        lines.Add("TILT=NONE");

        var isAbsolute = data.IsAbsolutePhotometry || equipment.Count <= 0;
        var lampCount = isAbsolute ? 1 : equipment.Count;
        var lumensPerLamp = isAbsolute ? -1 : equipment.LuminousFlux / equipment.Count;

        // The reader takes the IES width as the length of the luminous area and the IES length
        // as its width; a round area (width 0) is written with negative width and length.
        var isRound = leo.Width <= 0 && leo.Length > 0;
        var width = (isRound ? -leo.Length : leo.Length) / 1000;
        var length = (isRound ? -leo.Length : leo.Width) / 1000;
        var height = leo.HeightC0 / 1000;

        var planes = StoredPlanes(cAngles, data.Symmetry).ToList();
        var hAngles = planes.Select(c => cAngles[c]).ToList();
        if (data.Symmetry == LdtSymmetry.Symmetry1)
        {
            hAngles[0] = 0;
        }
        else if (data.Symmetry == LdtSymmetry.Symmetry3)
        {
            // IES holds this symmetry as the planes 90° to 270°.
            planes = Enumerable.Range(0, cAngles.Length).Where(c => cAngles[c] >= 90 - AngleTolerance && cAngles[c] <= 270 + AngleTolerance).ToList();
            hAngles = planes.Select(c => cAngles[c]).ToList();
        }
        else if (data.Symmetry == LdtSymmetry.Symmetry0 && planes.Count > 1)
        {
            planes.Add(planes[0]);
            hAngles.Add(360);
        }

        lines.Add(string.Join(" ", lampCount.ToString(), Format(lumensPerLamp), "1", gAngles.Length.ToString(), hAngles.Count.ToString(),
            ((int)_referenceSystem).ToString(), "2", Format(width), Format(length), Format(height)));
        lines.Add(string.Join(" ", "1", "1", Format(equipment.ConnectedLoad)));
        AddValues(lines, gAngles.Select(g => Format(g)));
        AddValues(lines, hAngles.Select(h => Format(h)));
        foreach (var c in planes)
        {
            AddValues(lines, Plane(intensities, gAngles.Length, c).Select(i => Format(i * totalFlux / 1000, "0.###")));
        }

        return string.Join(NewLine, lines) + NewLine;
    }

    private static void AddKeyword(List<string> lines, string keyword, string value)
    {
        if (!string.IsNullOrWhiteSpace(value))
        {
            lines.Add($"[{keyword}] {Text(value)}");
        }
    }

    private static void AddValues(List<string> lines, IEnumerable<string> values)
    {
        var list = values.ToList();
        for (var i = 0; i < list.Count; i += ValuesPerLine)
        {
            lines.Add(string.Join(" ", list.Skip(i).Take(ValuesPerLine)));
        }
    }
}

/*
 * Turns a photometry data set into EULUMDAT text, one value per line, in a fixed order. Header
 * fields come from the change model, the first Leo and the metadata. After them come six lines per
 * equipment, then exactly ten direct ratios, all C angles and all gamma angles. Last come the
 * intensities of each plane that StoredPlanes keeps for the symmetry. The lines are joined with
 * NewLine and end with one more.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Landeno.PhotometrySuite.Core.Interfaces;
using Landeno.PhotometrySuite.Export.Public;

namespace Landeno.PhotometrySuite.Export;

/// <summary>
/// Writes an EULUMDAT file in the field order the reader takes it: header, lamp sets, direct
/// ratios, all C angles, the gamma angles and the intensities (cd/klm, conversion factor 1) of
/// the planes the symmetry keeps.
/// </summary>
public class LdtExport : PhotometryExportBase, ILdtExport
{
    public override string ExportAsText(IPhotometryData data, Encoding encoding)
    {
        var model = data.ChangeModel;
        // Only the first Leo's dimensions and heights are written.
        var leo = data.ReadModel.Leos[0];
        var cAngles = data.CAngles;
        var gAngles = data.GAngles;
        var intensities = data.Intensities;
        var symmetry = data.Symmetry;
        var lines = new List<string>
        {
            Text(model.Manufacturer),
            ((int)model.Geometry).ToString(),
            ((int)symmetry).ToString(),
            cAngles.Length.ToString(),
            Format(Core.Module.MathToolBox.GetEquidistance(cAngles)),
            gAngles.Length.ToString(),
            Format(Core.Module.MathToolBox.GetEquidistance(gAngles)),
            Text(model.Metadata.ReportNumber),
            Text(model.ProductName),
            Text(model.ProductNumber),
            Text(model.Metadata.Filename),
            Text(model.Metadata.DateAndOperator),
            Format(model.Length),
            Format(model.Width),
            Format(model.Height),
            Format(leo.Length),
            Format(leo.Width),
            Format(leo.HeightC0),
            Format(leo.HeightC90),
            Format(leo.HeightC180),
            Format(leo.HeightC270),
            Format(data.DownwardFluxFraction * 100, "0.##"),
            Format(data.LightOutputRatio * 100, "0.##"),
            "1",
            Format(model.Metadata.Tilt),
            data.Equipments.Count.ToString(),
        };

        foreach (var equipment in data.Equipments)
        {
            lines.Add(equipment.Count.ToString());
            lines.Add(Text(equipment.LampName));
            lines.Add(Format(equipment.LuminousFlux));
            lines.Add(Text(equipment.CCT));
            lines.Add(equipment.CRI.ToString());
            lines.Add(Format(equipment.ConnectedLoad));
        }

        var directRatios = data.ReadModel.DirectRatios ?? Array.Empty<double>();
        // Always exactly ten values: missing ratios become 0 and extra ones are dropped.
        lines.AddRange(Enumerable.Range(0, 10).Select(i => Format(i < directRatios.Length ? directRatios[i] : 0, "0.###")));
        lines.AddRange(cAngles.Select(c => Format(c)));
        lines.AddRange(gAngles.Select(g => Format(g)));
        // Only the planes the symmetry keeps are written, each as gAngles.Length values taken from
        // the flat intensity array.
        foreach (var c in StoredPlanes(cAngles, symmetry))
        {
            lines.AddRange(Plane(intensities, gAngles.Length, c).Select(i => Format(i, "0.###")));
        }

        return string.Join(NewLine, lines) + NewLine;
    }
}

/*
 * Reads a text photometry file in which the first line packs numeric tags into fixed
 * four-character fields, the next four lines hold report number, manufacturer, product name and
 * lamp name, and the rest lists intensity values. ReadData drives the whole path: it cuts the tag
 * line into fields, validates the angle ranges, builds the g- and C-angle lists, derives a
 * symmetry and the luminous opening, reads and reorders the intensities, and hands them to a
 * C-plane light distribution scaled to the reference flux. Errors go to the message handler and
 * end the read early, returning the partly filled Data.
 */
using System.Text;
using Landeno.PhotometrySuite.Core;
using Landeno.PhotometrySuite.Core.Public;
using Landeno.PhotometrySuite.Import.Base;
using Landeno.PhotometrySuite.Import.Public;
using Landeno.PhotometrySuite.Import.IESNA;

namespace Landeno.PhotometrySuite.Import.LTLI;

internal class LtliParser : Parser
{
    public LtliParser(Encoding encoding,
                      bool useFastInterpolation,
                      double ldcTypeThreshold,
                      Validate validate)
        : base(encoding, useFastInterpolation, ldcTypeThreshold, validate)
    {
    }

    protected override IPhotometryData ReadData()
    {
        // Stays empty if the first line cannot be read, so the tag count check below rejects the
        // file.
        var lineContents = new List<string>();
        if (TryParseText(ref LineIterator, DataReader.ReadLine(), out LineContent))
        {
            lineContents = GetMetaData(LineContent!.ToCharArray());
        }
        // Nine fields are the minimum because the highest index read below is H, the ninth
        // TechnicalData member.
        if (lineContents.Count < 9)
        {
            Data.MsgHandler.SendMessage(this,
                new ErrorHandling.Public.MessageEventArgs(ErrorHandling.Public.MessageType.Error,
                    $"Row {LineIterator}: No. of tags is incorrect!"));
            return Data;
        }

        // Each tag is picked by the ordinal of its TechnicalData member, so the enum order must
        // match the field order of the tag line.
        TryParseInt(ref LineIterator, lineContents[(int)TechnicalData.IC], out var ic, "ic start angle");
        TryParseInt(ref LineIterator, lineContents[(int)TechnicalData.FMA], out var cRange, "c-plane range");
        TryParseInt(ref LineIterator, lineContents[(int)TechnicalData.GMA], out var gma, "max. g-angle");
        TryParseInt(ref LineIterator, lineContents[(int)TechnicalData.DFI], out var dfi, "c-Step");
        TryParseInt(ref LineIterator, lineContents[(int)TechnicalData.DGA], out var dga, "g-Step");
        TryParseInt(ref LineIterator, lineContents[(int)TechnicalData.L], out var lops, "luminous opening length");
        TryParseInt(ref LineIterator, lineContents[(int)TechnicalData.W], out var wops, "luminous opening width");
        TryParseInt(ref LineIterator, lineContents[(int)TechnicalData.H], out var hops, "luminous opening height");

        if (TryParseText(ref LineIterator, DataReader.ReadLine(), out LineContent)){
            Data.ChangeModel.Metadata.ReportNumber = SplitDescription(LineContent!); 
        }

        if (TryParseText(ref LineIterator, DataReader.ReadLine(), out LineContent)) {
            Data.ChangeModel.Manufacturer = SplitDescription(LineContent!);
        }
        if (TryParseText(ref LineIterator, DataReader.ReadLine(), out LineContent)) {
            Data.ChangeModel.ProductName = SplitDescription(LineContent!);
        }
        // The first equipment gets one lamp and the reference flux, the same flux the distribution
        // is created with and normalized to below.
        var equipment = Data.ChangeModel.Equipments.First();
        equipment.Count = 1;
        if (TryParseText(ref LineIterator, DataReader.ReadLine(), out LineContent)) {
            var lampName = SplitDescription(LineContent!);
            equipment.LampName = string.IsNullOrEmpty(lampName) ? "Not defined Lamp" : lampName;
        }
        equipment.LuminousFlux = MathFunctions.Std.ReferenceFlux;

        // Checked before building angle lists because GetAngles divides the range by the step, and
        // a zero step would throw.
        if (dga.Equals(0))
        {
            Data.MsgHandler.SendMessage(this,
                new ErrorHandling.Public.MessageEventArgs(ErrorHandling.Public.MessageType.Error,
                    $"Row {LineIterator}: Gamma step is 0!"));
            return Data;
        }

        // Allowed ranges are g up to 180 and C up to 360. A positive C-step is only required when
        // the C-range is non-zero, since a zero range yields the single plane 0.0 without
        // dividing.
        if (dga < 0 || gma < 0 || gma > 180 || cRange < 0 || cRange > 360 || (cRange > 0 && dfi <= 0))
        {
            Data.MsgHandler.SendMessage(this,
                new ErrorHandling.Public.MessageEventArgs(ErrorHandling.Public.MessageType.Error,
                    $"Row {LineIterator}: Angle range or step is invalid!"));
            return Data;
        }

        var reverseIValues = false;

        var gAngles = GetAngles(gma, dga);

        var cAngles = GetAngles(cRange, dfi);
        var symmetry = GetSymmetry(cRange, ic, ref reverseIValues);
        var leo = SetLeoDimensions(ref lops, ref wops, ref hops, symmetry);

        // Requests one value per C and g angle pair; ReadValues pads with "0.0" when the file ends
        // early.
        var iValues = ReadValues(cAngles.Count * gAngles.Count);
        if (symmetry == LdtSymmetry.OnePlaneWithSymmetry) // Add 0.0 values 
        {
            var diff = iValues.Count < gAngles.Count;
            if (diff)
            {
                for (var i = iValues.Count;
                     i < gAngles.Count;
                     i++)
                {
                    iValues.Add("0.0");
                }
            }
        }

        // Single-plane data is one column already in g order, so only multi-plane data is
        // reordered from g-major to C-major.
        if (symmetry != LdtSymmetry.OnePlaneWithSymmetry) iValues = SwapRowsAndColumns(cAngles.Count, gAngles.Count, iValues);

        // The distribution is created at the reference flux and set to it again after the creator
        // fills it, so the stored curve is relative to that flux.
        var lightDistribution = Core.Module.CreateLightDistribution(Data.MsgHandler,
                                     MathFunctions.Std.ReferenceFlux,
                                     false, //We don't need this in this place
                                     LdcTypeThreshold);
         var calculator = (ILightDistributionCalculator)lightDistribution;
         var mutator = (IChangeableLightDistribution)lightDistribution;
         var importExport = (ILightDistributionImportExport)lightDistribution;
         var ldCreator = new LdCreatorForC(ref LineIterator,
                                         1,
                                         1.0,
                                         gAngles.ToArray(),
                                         cAngles.ToArray(),
                                         iValues.ToArray(),
                                         importExport);
         ldCreator.Create();
         mutator.SetNewTotalFlux(MathFunctions.Std.ReferenceFlux);
        // Applied after creation and flux scaling, rotating the finished distribution about the
        // vertical axis by C90Degree for the cases flagged in GetSymmetry.
        if (reverseIValues)
        {
            mutator.RotateZAxisBy(MathFunctions.Std.C90Degree);
        }

        Data.ChangeModel.Leos[0].Photometry.LightDistribution = lightDistribution;
         Data.ChangeModel.Leos[0].LightEmittingObjectShape = leo.LightEmittingObjectShape;

        // Both values are computed from the finished, possibly rotated, distribution, so they must
        // come after the rotation.
        Data.ChangeModel.LightOutputRatio = calculator.GetLightOutputRatio();
        Data.ChangeModel.DownwardFluxFraction = calculator.IntegratedFluxes.GetDownwardPercentage();
        return Data;
    }

    /// <summary>
    /// Collects value tokens line by line until count values exist. Each line is split on
    /// SplitCharacter with empty tokens dropped, so a line may hold any number of values and the
    /// last line can push the total above count. When no further line can be read, the shortfall is
    /// filled with "0.0"; for example count 6 with 4 values read adds two.
    /// </summary>
    private List<string> ReadValues(Int32 count)
    {
        var ivalues = new List<string>();
        while (ivalues.Count < count)
        {
            if (!TryParseText(ref LineIterator, DataReader.ReadLine(), out LineContent, ImportConstants.TrimCharacter, "No further values there!"))
            {
                var diff = count - ivalues.Count;
                if (diff <= 0) break;
                for (var dIdx = 0; dIdx < diff; dIdx++)
                {
                    ivalues.Add("0.0");
                }

                break;
            }

            var lines = LineContent!.Split(ImportConstants.SplitCharacter);
            ivalues.AddRange(lines.Where(str => !string.IsNullOrEmpty(str)));
        }

        return ivalues;
    }

    private string SplitDescription(string lineContent)
    {
        // Without a colon the whole line is kept. Otherwise only the text after the first colon
        // is kept, trimmed by TrimCharacter.
        var colonIndex = lineContent.IndexOf(":", StringComparison.Ordinal);
        if (colonIndex == -1) return lineContent.Trim(ImportConstants.TrimCharacter);

        // Only the first colon splits, so "A: b: c" keeps the text " b: c" before trimming.
        return lineContent.Substring(colonIndex + 1).Trim(ImportConstants.TrimCharacter);
    }

    /// <summary>
    /// Create a list with angles related to c-angles or g-angles
    /// </summary>
    private List<string> GetAngles(Int32 count, Int32 step)
    {
        // A zero range gives one angle. Otherwise integer division sets the count: range 90 with
        // step 5 gives 19 angles from 0.0 to 90.0, while range 90 with step 20 gives 5 angles
        // ending at 80.0.
        var no = count == 0 ? 1 : count / step + 1; //Horizontal_Angles (C-planes) (MFA / DFI) + 1
        var angles = new List<string>(no);
        for (var idx = 0; idx < no; idx++)
        {
            // Formatted with one decimal and the invariant culture, so every string uses a point,
            // e.g. "15.0".
            angles.Add(string.Format(System.Globalization.CultureInfo.InvariantCulture, "{0:F1}", step * idx));
        }

        return angles;
    }

    /// <summary>
    /// Cuts the tag line into consecutive four-character fields; trailing characters that do not
    /// fill a field are dropped, so a 38-character line yields 9 fields.
    /// </summary>
    private List<string> GetMetaData(IEnumerable<Char> lineContent)
    {
        var description = String.Empty;
        var technicalDataLine = new List<string>();
        foreach (var character in lineContent)
        {
            description += character;
            if (description.Length == 4)
            {
                technicalDataLine.Add(description);
                description = String.Empty;
            }
        }

        return technicalDataLine;
    }

    /// <summary>
    /// Get the symmetry. if ic equals 90 reverseIValues becomes true.
    /// </summary>
    private LdtSymmetry GetSymmetry(Int32 cRange, Int32 ic, ref Boolean reverseIValues)
    {
        // Only C-ranges 0, 90 and 180 map to a symmetry; any other value, including 360, gives
        // NoSymmetry. With range 180 a start angle of 0 gives TwoPlanesSymmetry and any other
        // start angle TwoPlanesReverseSymmetry. The rotation flag is set for range 90 with start 0
        // and for range 180 with start 0 or 90.
        if (cRange.Equals(0))
        {
            return LdtSymmetry.OnePlaneWithSymmetry;
        }
        if (cRange.Equals(90))
        {
            if (ic.Equals(0)) reverseIValues = true;
            return LdtSymmetry.QuadrantSymmetry;
        }
        if (cRange.Equals(180))
        {
            if (ic.Equals(0) || ic.Equals(90)) reverseIValues = true;
            return ic.Equals(0) ? LdtSymmetry.TwoPlanesSymmetry : LdtSymmetry.TwoPlanesReverseSymmetry;
        }
        return LdtSymmetry.NoSymmetry;
    }

    /// <summary>
    /// "The I-values, as given in the file are arranged in a list of numbers vertical angle by vertical angle (column), ..."
    /// This means one column contains c-values and one row has its g-values.
    /// </summary>
    private List<string> SwapRowsAndColumns(Int32 cCount, Int32 gCount, List<string> iValues)
    {
        // The input index is c + g * cCount. With 2 C-angles and 3 g-angles the input order i0..i5
        // becomes i0, i2, i4, i1, i3, i5, so each C-plane's g-values follow each other. iValues
        // must hold at least cCount * gCount entries.
        var newIValues = new List<string>();
        for (var cIndex = 0; cIndex < cCount; cIndex++)
        {
            for (var gIndex = 0; gIndex < gCount; gIndex++)
            {
                newIValues.Add(iValues[cIndex + gIndex * cCount]);
            }
        }

        return newIValues;
    }

    /// <summary>
    /// Set up the lop values
    /// </summary>
    private ILightEmittingObjectMutable SetLeoDimensions(ref Int32 length, ref Int32 width, ref Int32 height, LdtSymmetry symmetry)
    {
        // Non-positive length or width fall back to 10, a height of -1 becomes 0, and all three
        // are made non-negative before being scaled by 10, e.g. length 12 becomes 120.
        if (width <= 0) width = 10;
        if (length <= 0) length = 10;
        if (height == -1) height = 0;
        height = Math.Abs(height);
        width = Math.Abs(width);
        length = Math.Abs(length);

        //if symmetry line values are only for 0-180 
        if (symmetry == LdtSymmetry.OnePlaneWithSymmetry)
        {
            width = 0;
        }

        var leo = Data.ChangeModel.Leos.First();

        leo.Length = length * 10;
        leo.Width = width * 10;
        leo.HeightC0 = height * 10;
        leo.HeightC90 = height * 10;
        leo.HeightC180 = height * 10;
        leo.HeightC270 = height * 10;
        // DetermineShape runs last so it sees the final dimensions.
        leo.DetermineShape();
        return leo;
    }

    /// <summary>
    /// Member order gives the field index in the tag line: NR is field 0 and H field 8, so
    /// reordering members changes which field each tag is read from.
    /// </summary>
    private enum TechnicalData
    {
        NR,
        FMA,
        GMA,
        DFI,
        DGA, //DGA = 4
        IC, //Start Angle
        L,
        W,
        H,
        ID,
        EXTNR,
        NR2,
        SYA,
        SYP,
    }
}

/*
 * Reads a CIBSE text photometry file into the shared Data model in file order: header lines,
 * eleven technical values, vertical angles, horizontal angles, intensities, then four
 * luminous-area values. ReadData drives this sequence through the inherited DataReader and passes
 * LineIterator by reference to every parse call, so messages can cite the current row. ReadData
 * reports its own problems through Data.MsgHandler and returns the partly filled Data. The
 * technical values fill dimensions and equipment, and the angle and intensity tokens feed a C-type
 * or B-type distribution creator. ReadGeometry then sets luminous dimensions from the glare shape
 * code, replacing the outer dimensions for sphere and cylinder codes.
 */
using System.Text;
using Landeno.PhotometrySuite.Core.Enums;
using Landeno.PhotometrySuite.Core.Calculation;
using Landeno.PhotometrySuite.Core.Interfaces;
using Landeno.PhotometrySuite.Core.MathFunctions;
using Landeno.PhotometrySuite.Core.Models;
using Landeno.PhotometrySuite.Import.Enums;
using Landeno.PhotometrySuite.Import.Helper;

namespace Landeno.PhotometrySuite.Import.Parser;

internal class CibseParser : Parser
{
    public CibseParser(Encoding encoding, bool useFastInterpolation, double ldcTypeThreshold, Validate validate) :
        base(encoding, useFastInterpolation, ldcTypeThreshold, validate)
    {
    }

    protected override IPhotometryData ReadData()
    {
        // The first line must contain CIBSE/1, otherwise reading stops at once. If that line fails
        // TryParseText, the check is skipped and parsing continues.
        if (TryParseText(ref LineIterator, DataReader.ReadLine(), out LineContent))
        {
            if (!LineContent.Contains("CIBSE/1"))
            {
                Data.MsgHandler.SendMessage(this, new MessageEventArgs(MessageType.ERROR, "Missing CIBSE indicator!"));
                return Data;
            }

        }

        // Lines two to five give the report number, product number, product name and lamp name,
        // each trimmed. A line that fails TryParseText leaves its field unchanged, so lampName can
        // stay empty.
        if (TryParseText(ref LineIterator, DataReader.ReadLine(), out LineContent))
        {
            Data.ChangeModel.Metadata.ReportNumber = LineContent.Trim(ImportConstants.TrimCharacter);
        }

        if (TryParseText(ref LineIterator, DataReader.ReadLine(), out LineContent))
        {
            Data.ChangeModel.ProductNumber = LineContent.Trim(ImportConstants.TrimCharacter);
        }

        if (TryParseText(ref LineIterator, DataReader.ReadLine(), out LineContent))
        {
            Data.ChangeModel.ProductName = LineContent.Trim(ImportConstants.TrimCharacter);
        }

        var lampName = "";

        if (TryParseText(ref LineIterator, DataReader.ReadLine(), out LineContent))
        {
            lampName = LineContent.Trim(ImportConstants.TrimCharacter);
        }

        // Lines six to eight are only checked for presence and their content is discarded. A
        // missing line is reported but does not stop reading.
        if (!TryParseText(ref LineIterator, DataReader.ReadLine(), out LineContent))
        {
            Data.MsgHandler.SendMessage(this, new MessageEventArgs(MessageType.ERROR, "Line 6 is missing!"));
        }

        if (!TryParseText(ref LineIterator, DataReader.ReadLine(), out LineContent))
        {
            Data.MsgHandler.SendMessage(this, new MessageEventArgs(MessageType.ERROR, "Line 7 is missing!"));
        }

        if (!TryParseText(ref LineIterator, DataReader.ReadLine(), out LineContent))
        {
            Data.MsgHandler.SendMessage(this, new MessageEventArgs(MessageType.ERROR, "Line 8 is missing!"));
        }

        // The eleven technical values may be spread over any number of lines. Tokens are gathered
        // until eleven are present, and empty tokens from repeated separators are dropped. The end
        // of the stream also stops the loop.
        var technicalData = new List<string>();
        while (technicalData.Count < 11)
        {
            var line = DataReader.ReadLine();
            if (line == null)
            {
                break;
            }

            if (TryParseText(ref LineIterator, line, out LineContent))
            {
                var values = LineContent.Trim(ImportConstants.TrimCharacter).Split(ImportConstants.SplitCharacter);
                technicalData.AddRange(values.Where((i) => !string.IsNullOrEmpty(i)));
            }
        }

        // With fewer than eleven tokens the index lookups below would fail, so reading ends here
        // with an error message.
        if (technicalData.Count < 11)
        {
            Data.MsgHandler.SendMessage(this, new MessageEventArgs(MessageType.ERROR, $"Row {LineIterator}: Count of metatags is incorrect!"));
            return Data;
        }

        // Each token is picked by its TechnicalData position, so the file order must match that
        // enum.
        TryParseInt(ref LineIterator, technicalData[(int)TechnicalData.LampCount], out int lampCount, "<lamp count>", false);
        TryParseInt(ref LineIterator, technicalData[(int)TechnicalData.TypeOfPhotometry], out int photometryType, "<photometry type>", false);
        TryParseDouble(ref LineIterator, technicalData[(int)TechnicalData.Width], out double lampWidth, "<width>", false);
        TryParseDouble(ref LineIterator, technicalData[(int)TechnicalData.Length], out double lampLength, "<length>", false);
        TryParseDouble(ref LineIterator, technicalData[(int)TechnicalData.Height], out double lampHeight, "<height>", false);
        TryParseDouble(ref LineIterator, technicalData[(int)TechnicalData.BallastFactor], out double ballastFactor, "<ballast factor>", false);
        TryParseDouble(ref LineIterator, technicalData[(int)TechnicalData.InputPower], out double inputPower, "<watts>", false);
        TryParseDouble(ref LineIterator, technicalData[(int)TechnicalData.InputVoltAmpere], out double inputVoltAmpere, "<volt amperes>", false);
        TryParseDouble(ref LineIterator, technicalData[(int)TechnicalData.MeasureTilt], out double measureTilt, "<measure tilt>", false);
        TryParseInt(ref LineIterator, technicalData[(int)TechnicalData.VerticalAngleCount], out int vAnglesCount, "<vertical angle count>", false);
        TryParseInt(ref LineIterator, technicalData[(int)TechnicalData.HorizontalAngleCount], out int hAnglesCount, "<horizontal angle count>", false);

        // Dimensions pass through FeetToMillimeter before they are stored. The flux starts at
        // Std.ReferenceFlux and is replaced by the calculated total once the distribution is
        // built.
        Data.ChangeModel.Width = MathToolBox.FeetToMillimeter(lampWidth);
        Data.ChangeModel.Length = MathToolBox.FeetToMillimeter(lampLength);
        Data.ChangeModel.Height = MathToolBox.FeetToMillimeter(lampHeight);
        Data.ChangeModel.Equipments[0].Count = lampCount;
        Data.ChangeModel.Equipments[0].ConnectedLoad = inputPower;
        Data.ChangeModel.Equipments[0].LuminousFlux = Std.ReferenceFlux;
        Data.ChangeModel.Equipments[0].LampName = lampName;

        // The three blocks are read from consecutive tokens in this order. The intensity block
        // needs one value per angle pair; for example, 19 vertical by 5 horizontal angles gives 95
        // values.
        var vAngles = ReadValues(vAnglesCount);
        var hAngles = ReadValues(hAnglesCount);
        var intensities = ReadValues(vAnglesCount * hAnglesCount);

        // The luminous-area block follows the intensities in the file, so geometry can only be
        // read after them.
        Data.ChangeModel.Geometry = ReadGeometry(lampLength, lampWidth, lampHeight);
        // One LightDistribution instance is used through three interfaces. The creator fills it
        // through ILightDistributionImportExport, RecalculateLightDistribution then updates it,
        // and ILightDistributionCalculator yields the output ratio and integrated fluxes.
        var ldt = new Core.Models.LightDistribution(Data.MsgHandler, Std.ReferenceFlux, false, LdcTypeThreshold);
        ILightDistributionCalculator ldc = ldt;
        ILightDistributionImportExport ldtImportExport = ldt;
        // Photometry type 1 is handled as C-plane data and type 2 as B-type data. For any other
        // value neither creator runs, and the distribution is still recalculated.
        if (photometryType == 1)
        {
            var ldcC = new LdCreatorForC(ref LineIterator, 1, 1, vAngles, hAngles, intensities, ldtImportExport);
            ldcC.Create();
        }
        if (photometryType == 2)
        {
            var ldcB = new LdCreatorForB(ref LineIterator, 1, 1, vAngles, hAngles, intensities, ldtImportExport);
            ldcB.Create();
        }

        ((IChangeableLightDistribution)ldt).RecalculateLightDistribution(UseFastInterpolation);
        // Total flux is read only after recalculation, so it reflects the imported intensities
        // rather than the reference flux set earlier.
        Data.ChangeModel.Equipments[0].LuminousFlux = ldt.TotalFlux;
        Data.ChangeModel.Leos[0].Photometry.LightDistribution = ldt;
        Data.ChangeModel.LightOutputRatio = ldc.GetLightOutputRatio();
        Data.ChangeModel.DownwardFluxFraction = ldc.IntegratedFluxes.GetDownwardPercentage();
        return Data;
    }

    /// <summary>
    /// Collects non-empty tokens across lines until count is reached. A line that fails
    /// TryParseText ends reading and returns the tokens gathered so far, which can be fewer than
    /// count.
    /// </summary>
    private string[] ReadValues(int count)
    {
        var values = new List<string>();
        while (values.Count < count)
        {
            if (!TryParseText(ref LineIterator, DataReader.ReadLine(), out LineContent, ImportConstants.TrimCharacter, "Not enough values there!"))
            {
                return [.. values];
            }
            var vAngles = LineContent.Split(ImportConstants.SplitCharacter);
            values.AddRange(vAngles.Where((str) => !string.IsNullOrEmpty(str)));
        }
        return [.. values];
    }

    /// <summary>
    /// Positions of the four luminous-area tokens that ReadGeometry reads.
    /// </summary>
    private enum LuminousParts
    {
        GlareShapeCode = 0,
        BaseLuminousArea = 1,
        SideLuminousArea = 2,
        EndLuminousArea = 3
    }

    /// <summary>
    /// Only codes 1 to 4 get their own geometry. The codes 99 and 100, and any unknown code, fall
    /// to the default branch of DetermineGeometry.
    /// </summary>
    private enum GlareShapeCodes
    {
        RectangularBox = 1,
        Sphere = 2,
        VerticalCyllinderOrFlatDisc = 3,
        HorizontalCyllinder = 4,
        OtherShape = 99,
        NotApplicable = 100
    }

    /// <summary>
    /// Positions of the eleven technical tokens. ReadData requires all eleven before it indexes
    /// into the list.
    /// </summary>
    private enum TechnicalData
    {
        LampCount = 0,
        TypeOfPhotometry = 1,

        Width = 2,
        Length = 3,
        Height = 4,

        BallastFactor = 5,
        InputPower = 6,
        InputVoltAmpere = 7,
        MeasureTilt = 8,
        VerticalAngleCount = 9,
        HorizontalAngleCount = 10
    }

    /// <summary>
    /// Gathers the four luminous-area tokens across lines, in the same way as the technical block,
    /// and dropping empty tokens.
    /// </summary>
    private LdtGeometry ReadGeometry(double length, double width, double height)
    {
        var luminousParts = new List<string>();
        while (luminousParts.Count < 4)
        {
            var line = DataReader.ReadLine();
            if (line == null)
            {
                break;
            }

            if (TryParseText(ref LineIterator, line, out LineContent))
            {
                var values = LineContent.Trim(ImportConstants.TrimCharacter).Split(ImportConstants.SplitCharacter);
                luminousParts.AddRange(values.Where((str) => !string.IsNullOrEmpty(str)));
            }
        }

        // Too few tokens gives zeroed luminous dimensions. Because width equals length when both
        // are zero, the point-source code is returned.
        if (luminousParts.Count < 4)
        {
            Data.MsgHandler.SendMessage(this, new MessageEventArgs(MessageType.ERROR, $"Row {LineIterator}: Count of luminous area values is incorrect!"));
            return SetUpRectangularShape(0, 0, 0, 0, 0);
        }
        TryParseInt(ref LineIterator, luminousParts[(int)LuminousParts.GlareShapeCode], out int glareShapeCode, "<glare shape code>", false);
        TryParseDouble(ref LineIterator, luminousParts[(int)LuminousParts.BaseLuminousArea], out double baseArea, "<luminous base area>", false);
        TryParseDouble(ref LineIterator, luminousParts[(int)LuminousParts.SideLuminousArea], out double sideArea, "<luminous side area>", false);
        TryParseDouble(ref LineIterator, luminousParts[(int)LuminousParts.EndLuminousArea], out double endArea, "<luminous end area>", false);

        return DetermineGeometry(glareShapeCode, baseArea, sideArea, endArea, length, width);
    }

    private LdtGeometry DetermineGeometry(int glareShapeCode, double baseArea, double sideArea, double endArea,
        double length, double width)
    {
        // The default branch passes zero length and width, so SetUpRectangularShape skips its
        // ratio step and every luminous dimension becomes 0.
        return glareShapeCode switch
        {
            (int)GlareShapeCodes.RectangularBox => SetUpRectangularShape(length, width, baseArea, sideArea, endArea),
            (int)GlareShapeCodes.HorizontalCyllinder => SetUpHorizontalCyllinder(baseArea),
            (int)GlareShapeCodes.VerticalCyllinderOrFlatDisc => SetUpVerticalCyllinder(baseArea, sideArea),
            (int)GlareShapeCodes.Sphere => SetUpSphereShape(baseArea),
            //everything else is not supported. We treat it as rectangular box
            _ => SetUpRectangularShape(0, 0, baseArea, sideArea, endArea),
        };
    }

    /// <summary>
    /// The base area is taken as a circle, so diameter = sqrt(4A/π); for A = π the diameter is 2
    /// before conversion. Width is zeroed, and length and height are both set to the converted
    /// diameter. A zero diameter gives the point-source code.
    /// </summary>
    private LdtGeometry SetUpSphereShape(double baseArea)
    {
        var diameter = MathToolBox.FeetToMillimeter(Math.Sqrt(baseArea * 4d / Math.PI));
        var normalizedWidth = diameter;
        Data.ChangeModel.Width = 0;
        Data.ChangeModel.Length = diameter;
        Data.ChangeModel.Height = normalizedWidth;
        return !diameter.Equals(0) ? LdtGeometry.CIE_Flux_codes_for_luminaires_with_central_luminous_opening : LdtGeometry.Point_sources_without_reflector;
    }

    /// <summary>
    /// Uses the same circle-area diameter but stores it only as the height, zeroing width and
    /// length. It always returns the point-source code.
    /// </summary>
    private LdtGeometry SetUpHorizontalCyllinder(double baseArea)
    {
        var normalizedDiameter = Math.Sqrt(baseArea * 4d / Math.PI);
        Data.ChangeModel.Width = 0;
        Data.ChangeModel.Length = 0;
        Data.ChangeModel.Height = MathToolBox.FeetToMillimeter(normalizedDiameter);
        return LdtGeometry.Point_sources_without_reflector;
    }

    /// <summary>
    /// The diameter comes from the base area taken as a circle, and the side area divided by that
    /// diameter gives the height. The division is skipped when the diameter is zero, and that case
    /// also selects the point-source code.
    /// </summary>
    private LdtGeometry SetUpVerticalCyllinder(double baseArea, double sideArea)
    {
        var normalizedDiameter = Math.Sqrt(baseArea * 4d / Math.PI);
        var normalizedWidth = !normalizedDiameter.IsZero() ? sideArea / normalizedDiameter : 0;

        Data.ChangeModel.Width = 0;
        Data.ChangeModel.Length = MathToolBox.FeetToMillimeter(normalizedDiameter);
        Data.ChangeModel.Height = MathToolBox.FeetToMillimeter(normalizedWidth);
        return !normalizedDiameter.Equals(0) ? LdtGeometry.CIE_Flux_codes_for_luminaires_with_central_luminous_opening : LdtGeometry.Point_sources_without_reflector;
    }

    /// <summary>
    /// Keeps the outer length-to-width ratio and scales it to match the base area. With length 4,
    /// width 2 and base area 8, the ratio is 2, w = sqrt(8/2) = 2 and l = 4. The height is the side
    /// area over w, or the end area over l when the side area is zero; a side area of 4 gives h =
    /// 2.
    /// </summary>
    private LdtGeometry SetUpRectangularShape(double length, double width, double baseArea, double sideArea, double endArea)
    {
        double l = 0d;
        double w = 0d;
        double h = 0d;
        if (!length.IsZero() && !width.IsZero())
        {
            var ratio = length / width;
            w = Math.Sqrt(baseArea / ratio);
            l = w * ratio;

            if (!sideArea.IsZero())
            {
                h = sideArea / w;
            }
            else
            {
                h = endArea / l;
            }
        }

        // The values are converted and made non-negative, then written to the width, length and
        // all four C-plane heights of Leos[0].
        l = Math.Abs(MathToolBox.FeetToMillimeter(l));
        w = Math.Abs(MathToolBox.FeetToMillimeter(w));
        h = Math.Abs(MathToolBox.FeetToMillimeter(h));

        Data.ChangeModel.Leos[0].Width = w;
        Data.ChangeModel.Leos[0].Length = l;
        Data.ChangeModel.Leos[0].HeightC0 = h;
        Data.ChangeModel.Leos[0].HeightC90 = h;
        Data.ChangeModel.Leos[0].HeightC180 = h;
        Data.ChangeModel.Leos[0].HeightC270 = h;
        // Equal width and length, including both zero, select the point-source code; otherwise the
        // central-opening code is returned.
        return !w.Equals(l) ? LdtGeometry.CIE_Flux_codes_for_luminaires_with_central_luminous_opening : LdtGeometry.Point_sources_without_reflector;
    }
}

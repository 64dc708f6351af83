/*
 * Reads a CIBSE photometry text file into the photometry data model, one line after another
 * through the base reader. The header holds the CIBSE/1 marker, report number, product number,
 * product name and lamp name, then three lines that are only checked for presence. After it come
 * eleven technical values, then the vertical angles, horizontal angles, intensities and four
 * luminous-part values. Lengths arrive in feet and are stored in millimetres. A C-plane or B-plane
 * creator, chosen by photometry type, loads the intensities into a new light distribution, whose
 * recalculation supplies the flux, light output ratio and downward fraction.
 */
namespace Landeno.PhotometrySuite.Import.CIBSE;

internal class CibseParser : Parser 
{
    public CibseParser(Encoding encoding, bool useFastInterpolation, double ldcTypeThreshold, Validate validate)
        : base(encoding, useFastInterpolation, ldcTypeThreshold, validate) 
    {
    }

    protected override IPhotometryData ReadData() 
    {
        // A missing first line is reported by TryParseText, yet parsing goes on. Only a line that
        // exists but lacks "CIBSE/1" stops here, returning Data without reading further.
        if (TryParseText(ref LineIterator, DataReader.ReadLine(), out LineContent) &&
            !LineContent.Contains("CIBSE/1")) {
            Data.MsgHandler.SendMessage(this,
                new ErrorHandling.Public.MessageEventArgs(ErrorHandling.Public.MessageType.Error, "Missing CIBSE indicator!"));
            return Data;
        }

        // Lines two to five are optional: when one is missing the error is reported and the field
        // keeps its previous value.
        if (TryParseText(ref LineIterator, DataReader.ReadLine(), out LineContent)) {
            Data.ChangeModel.Metadata.ReportNumber =
                LineContent.Trim(ImportConstants.TrimCharacter);
        }

        if (TryParseText(ref LineIterator, DataReader.ReadLine(), out LineContent)) {
            Data.ChangeModel.ProductNumber =
                LineContent.Trim(ImportConstants.TrimCharacter);
        }

        if (TryParseText(ref LineIterator, DataReader.ReadLine(), out LineContent)) {
            Data.ChangeModel.ProductName = LineContent.Trim(ImportConstants.TrimCharacter);
        }

        var lampName = "";
        if (TryParseText(ref LineIterator, DataReader.ReadLine(), out LineContent)) {
            lampName = LineContent.Trim(ImportConstants.TrimCharacter);
        }

        // The content of lines six to eight is never used; each read only advances the reader and
        // line count. A missing line produces two messages, one from TryParseText and one here.
        if (!TryParseText(ref LineIterator, DataReader.ReadLine(), out LineContent)) {
            Data.MsgHandler.SendMessage(this,
                new ErrorHandling.Public.MessageEventArgs(ErrorHandling.Public.MessageType.Error, "Line 6 is missing!"));
        }
        if (!TryParseText(ref LineIterator, DataReader.ReadLine(), out LineContent)) {
            Data.MsgHandler.SendMessage(this,
                new ErrorHandling.Public.MessageEventArgs(ErrorHandling.Public.MessageType.Error, "Line 7 is missing!"));
        }
        if (!TryParseText(ref LineIterator, DataReader.ReadLine(), out LineContent)) {
            Data.MsgHandler.SendMessage(this,
                new ErrorHandling.Public.MessageEventArgs(ErrorHandling.Public.MessageType.Error, "Line 8 is missing!"));
        }


        // Technical values may spread over several lines, for example six on one and five on the
        // next. Blank tokens are dropped, and tokens past the eleventh on the last line read are
        // ignored, since the angles start on the following line.
        var technicalData = new List<string>();
        while (technicalData.Count < 11) 
        {
            if (TryParseText(ref LineIterator, DataReader.ReadLine(), out LineContent)) {
                var splitted = LineContent.Trim(ImportConstants.TrimCharacter)
                    .Split(ImportConstants.SplitCharacter);

                technicalData.AddRange(splitted.Where(i => !string.IsNullOrEmpty(i)));
            }
            else {
                break;
            }
        }

        // Fewer than eleven values means the file ended early; parsing stops with only the fields
        // read so far set.
        if (technicalData.Count < 11) 
        {
            Data.MsgHandler.SendMessage(this,
                new ErrorHandling.Public.MessageEventArgs(ErrorHandling.Public.MessageType.Error,
                    $"Row {LineIterator}: Count of metatags is incorrect!"));
            return Data;
        }

        // Indices follow the TechnicalData order. incrementIterator is false because these values
        // come from lines already counted. A value that does not parse stays -1 without any
        // message.
        TryParseInt(ref LineIterator, technicalData[(int) TechnicalData.LampCount], out var lampCount, "<lamp count>", false);
        TryParseInt(ref LineIterator, technicalData[(int) TechnicalData.TypeOfPhotometry], out var photometryType,"<photometry type>", false);

        TryParseDouble(ref LineIterator, technicalData[(int) TechnicalData.Width], out var width, "<width>", false);
        TryParseDouble(ref LineIterator, technicalData[(int) TechnicalData.Length], out var length,  "<length>", false);
        TryParseDouble(ref LineIterator, technicalData[(int) TechnicalData.Height], out var height,  "<height>", false);

        TryParseDouble(ref LineIterator, technicalData[(int) TechnicalData.BallastFactor], out var ballastFactor, "<ballast factor>", false);

        TryParseDouble(ref LineIterator, technicalData[(int) TechnicalData.InputPower], out var power, "<watts>", false);
        TryParseDouble(ref LineIterator, technicalData[(int) TechnicalData.InputVoltAmpere], out var voltAmpere, "<volt amperes>", false);
        TryParseDouble(ref LineIterator, technicalData[(int) TechnicalData.MeasureTilt], out var measureTilt,  "<measure tilt>", false);

        TryParseInt(ref LineIterator, technicalData[(int) TechnicalData.VerticalAngleCount], out var gAnglesCount,
            "<vertical angle count>", false);
        TryParseInt(ref LineIterator, technicalData[(int) TechnicalData.HorizontalAngleCount],
            out var cAnglesCount, "<horizontal angle count>", false);

        // Width, length and height arrive in feet; for glare shape codes 2, 3 and 4, ReadGeometry
        // later overwrites them.
        Data.ChangeModel.Width = Core.Module.MathToolBox.FeetToMillimeter(width);
        Data.ChangeModel.Length = Core.Module.MathToolBox.FeetToMillimeter(length);
        Data.ChangeModel.Height = Core.Module.MathToolBox.FeetToMillimeter(height);

        // Data must already hold at least one equipment and one Leo, since First and Leos[0] throw
        // otherwise. The reference flux set here is replaced below by the recalculated total flux.
        Data.ChangeModel.Equipments.First().Count = lampCount;
        Data.ChangeModel.Equipments.First().ConnectedLoad = power;
        Data.ChangeModel.Equipments.First().LuminousFlux = Std.ReferenceFlux;
        Data.ChangeModel.Equipments.First().LampName = lampName; 

        // The file order is vertical angles, horizontal angles, then one intensity per angle pair:
        // 19 vertical and 5 horizontal angles give 95 intensities.
        var gAngles = ReadValues(gAnglesCount);
        var cAngles = ReadValues(cAnglesCount);
        var intensities = ReadValues(gAnglesCount * cAnglesCount);

        // The luminous-part values come after the intensities, so this read has to follow the
        // three ReadValues calls.
        Data.ChangeModel.Geometry = ReadGeometry(length, width, height);

        // The same object is used through three interfaces; each cast throws if the created
        // distribution does not implement it.
        var outerLightDistribution = Core.Module.CreateLightDistribution(Data.MsgHandler, Std.ReferenceFlux, false, LdcTypeThreshold);

        ILightDistributionCalculator calculations = (ILightDistributionCalculator) outerLightDistribution;
        IChangeableLightDistribution manipulations = (IChangeableLightDistribution) outerLightDistribution;
        var impExport = (ILightDistributionImportExport) outerLightDistribution;

        // Type 1 loads C-plane data and type 2 B-plane data. Any other type runs no creator, so
        // nothing from the file enters the distribution.
        if (photometryType == 1) 
        {
            var creator =
                new LdCreatorForC(ref LineIterator, 1, 1.0, gAngles, cAngles, intensities, impExport);
            creator.Create();
        }

        if (photometryType == 2) 
        {
            var creator =
                new LdCreatorForB(ref LineIterator, 1, 1.0, gAngles, cAngles, intensities, impExport);

            creator.Create();
        }

        // Runs after the creator has loaded the values and before the total flux, light output
        // ratio and downward fraction are read.
        manipulations.RecalculateLightDistribution(UseFastInterpolation);

        Data.ChangeModel.Equipments.First().LuminousFlux =
            outerLightDistribution.TotalFlux;
        Data.ChangeModel.Leos[0].Photometry.LightDistribution = outerLightDistribution;
        Data.ChangeModel.LightOutputRatio = calculations.GetLightOutputRatio();
        Data.ChangeModel.DownwardFluxFraction =
            calculations.IntegratedFluxes.GetDownwardPercentage();

        return Data;
    }

    /// <summary>
    /// Collects tokens across trimmed lines, dropping blanks, until count is reached. If the file
    /// ends first, "Not enough values there!" is reported and the shorter array is returned. A
    /// count of zero or less reads nothing, and extra tokens on the last line are kept, so the
    /// result can exceed count.
    /// </summary>
    private string[] ReadValues(int count) 
    {
        var listOfValues = new List<string>();
        while (listOfValues.Count < count)
        {
            if (!TryParseText(
                    ref LineIterator, DataReader.ReadLine(), out LineContent,
                    ImportConstants.TrimCharacter, "Not enough values there!")) {
                return listOfValues.ToArray();
            }

            var splitted = LineContent.Split(ImportConstants.SplitCharacter);
            listOfValues.AddRange(splitted.Where(str => !string.IsNullOrEmpty(str)));
        }

        return listOfValues.ToArray();
    }

    /// <summary>
    /// If the file ends before four values are found, shape code 0 takes the default branch with
    /// zero areas. Top and bottom heights then come out equal, and the result is CircularSurface.
    /// </summary>
    private LdtGeometry ReadGeometry(double length, double width, double height) 
    {
        var geometricalParts = new List<string>();
        while (geometricalParts.Count < 4) 
        {
            if (TryParseText(ref LineIterator, DataReader.ReadLine(), out LineContent)) {
                var splitted = LineContent.Trim(ImportConstants.TrimCharacter)
                    .Split(ImportConstants.SplitCharacter);

                geometricalParts.AddRange(splitted.Where(str => !string.IsNullOrEmpty(str)));
            }
            else {
                break;
            }
        }

        if (geometricalParts.Count < 4) 
        {
            Data.MsgHandler.SendMessage(this,
                new ErrorHandling.Public.MessageEventArgs(ErrorHandling.Public.MessageType.Error,
                    $"Row {LineIterator}: Count of luminous parts is incorrect!"));
            return DetermineGeometry(0, 0, 0, 0, length, width);
        }

        TryParseInt(ref LineIterator, geometricalParts[(int) LuminousParts.GlareShapeCode],
            out var glareShapeCode, "<glare shape code>", false);
        TryParseDouble(ref LineIterator, geometricalParts[(int) LuminousParts.BaseLuminousArea],
            out var baseArea, "<luminous base area>", false);
        TryParseDouble(ref LineIterator, geometricalParts[(int) LuminousParts.SideLuminousArea],
            out var sideArea, "<luminous side area>", false);
        TryParseDouble(ref LineIterator, geometricalParts[(int) LuminousParts.EndLuminousArea],
            out var endArea, "<luminous end area>", false);

        return DetermineGeometry(glareShapeCode, baseArea, sideArea, endArea, length, width);
    }

    /// <summary>
    /// Codes 99, 100 and any other unlisted code take the rectangular set-up with zero length and
    /// width, which skips the area split and so always yields CircularSurface.
    /// </summary>
    private LdtGeometry DetermineGeometry(
        int glareShapeCode,
        double baseArea,
        double sideArea,
        double endArea,
        double length,
        double width) 
    {
        switch (glareShapeCode) 
        {
            case (int) GlareShapeCodes.RectangularBox:
                return SetUpRectangularShape(length, width, baseArea, sideArea, endArea);
            case (int) GlareShapeCodes.HorizontalCyllinder:
                return SetUpHorizontalCyllinder(baseArea);
            case (int) GlareShapeCodes.VerticalCyllinderOrFlatDisc:
                return SetUpVerticalCyllinder(baseArea, sideArea);
            case (int) GlareShapeCodes.Sphere:
                return SetUpSphereShape(baseArea);
            default:
                return SetUpRectangularShape(0, 0, baseArea, sideArea, endArea);
        }
    }

    /// <summary>
    /// Treats the base area as a circle's area, so the diameter is sqrt(4A/π): π/4 square feet
    /// gives a 1 ft diameter, converted to millimetres and used as both length and height. A zero
    /// diameter gives Point.
    /// </summary>
    private LdtGeometry SetUpSphereShape(double baseArea)
    {
        var diameter = Core.Module.MathToolBox.FeetToMillimeter(Math.Sqrt(baseArea * 4 / Math.PI));

        var height = diameter;
        Data.ChangeModel.Width = 0;
        Data.ChangeModel.Length = diameter;
        Data.ChangeModel.Height = height;

        return !diameter.Equals(0.0) ? LdtGeometry.CircularLuminairePointSource : LdtGeometry.Point;
    }

    /// <summary>
    /// Only the height gets the diameter; width and length are zeroed and the result is always
    /// Point.
    /// </summary>
    private LdtGeometry SetUpHorizontalCyllinder(double baseArea)
    {
        var diameter = Math.Sqrt(baseArea * 4 / Math.PI);
        Data.ChangeModel.Width = 0;
        Data.ChangeModel.Length = 0;
        Data.ChangeModel.Height = Core.Module.MathToolBox.FeetToMillimeter(diameter);

        return LdtGeometry.Point;
    }

    /// <summary>
    /// Side area over diameter gives the height. Base area π/4 and side area 0.5 give a 1 ft
    /// diameter and a 0.5 ft height. A zero diameter skips the division and gives Point.
    /// </summary>
    private LdtGeometry SetUpVerticalCyllinder(double baseArea, double sideArea) 
    {
        var diameter = Math.Sqrt(baseArea * 4 / Math.PI);
        var heightTop = diameter.IsZero() ? 0 : sideArea / diameter;

        Data.ChangeModel.Width = 0;
        Data.ChangeModel.Length = Core.Module.MathToolBox.FeetToMillimeter(diameter);
        Data.ChangeModel.Height = Core.Module.MathToolBox.FeetToMillimeter(heightTop);

        return !diameter.Equals(0.0) ? LdtGeometry.CircularLuminairePointSource : LdtGeometry.Point;
    }

    /// <summary>
    /// Splits the base area into two sides with the length-to-width ratio, so their product is the
    /// base area. Length 4, width 2 and base area 8 give ratio 2, top 2 and bottom 4. The end
    /// height is side area over top, or end area over bottom when the side area is zero; side area
    /// 6 gives 3.
    /// </summary>
    private LdtGeometry SetUpRectangularShape(
        double length,
        double width,
        double baseArea,
        double sideArea,
        double endArea) 
    {
        var heightBottom = 0.0;
        var heightTop = 0.0;
        var heightEnd = 0.0;

        if (!length.IsZero() && !width.IsZero()) {
            var division = length / width;

            heightTop = Math.Sqrt(baseArea / division);
            heightBottom = heightTop * division;
            if (!sideArea.IsZero()) {
                heightEnd = sideArea / heightTop;
            }
            else {
                heightEnd = endArea / heightBottom;
            }
        }

        // Heights are converted to millimetres and made positive. The top becomes the Leo width,
        // the bottom its length, and the end height fills all four C-plane heights.
        heightBottom = Math.Abs(Core.Module.MathToolBox.FeetToMillimeter(heightBottom));
        heightTop = Math.Abs(Core.Module.MathToolBox.FeetToMillimeter(heightTop));
        heightEnd = Math.Abs(Core.Module.MathToolBox.FeetToMillimeter(heightEnd));

        Data.ChangeModel.Leos[0].Width = heightTop;
        Data.ChangeModel.Leos[0].Length = heightBottom;
        Data.ChangeModel.Leos[0].HeightC0 = heightEnd;
        Data.ChangeModel.Leos[0].HeightC90 = heightEnd;
        Data.ChangeModel.Leos[0].HeightC180 = heightEnd;
        Data.ChangeModel.Leos[0].HeightC270 = heightEnd;

        // Equal top and bottom, including both zero, give CircularSurface; otherwise
        // RectangularSurface.
        return !heightTop.Equals(heightBottom)
            ? LdtGeometry.RectangularSurface
            : LdtGeometry.CircularSurface;
    }

    /// <summary>
    /// Positions of the eleven technical values in the order they appear in the file.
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
    /// OtherShape and NotApplicable have no case in DetermineGeometry and fall to its default.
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

    private enum LuminousParts 
    {
        GlareShapeCode = 0,
        BaseLuminousArea = 1,
        SideLuminousArea = 2,
        EndLuminousArea = 3
    }
}

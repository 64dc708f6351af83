using Landeno.PhotometrySuite.Charts.Abstractions.Enums;

namespace Landeno.PhotometrySuite.Charts.Abstractions.Settings;

/// <summary>
/// A line plot whose two axes the settings give: limits, steps, minor steps and digits of the
/// abscissa and of the major (vertical) axis.
/// </summary>
public class AxisLimitsSettings : LinePlotSettings
{
    public double MinLimitAbcissa { get; set; }
    public double MaxLimitAbcissa { get; set; } = 1;
    public int StepCountAbcissa { get; set; } = 5;
    public int SubStepCountAbcissa { get; set; } = 1;
    public int DigitsAbcissa { get; set; } = 1;
    public double MinLimitMajorAxis { get; set; }
    public double MaxLimitMajorAxis { get; set; } = 1;
    public int StepCountMajorAxis { get; set; } = 5;
    public int SubStepCountMajorAxis { get; set; } = 1;
    public int DigitsMajorAxis { get; set; } = 1;
}

/// <summary>
/// The relative spectrum over 380 to 780 nm; FillCurve fills it with the colours of the
/// wavelengths.
/// </summary>
public class SpectrumChartSettings : AxisLimitsSettings
{
    public SpectrumChartSettings()
    {
        MinLimitAbcissa = 380;
        MaxLimitAbcissa = 780;
        StepCountAbcissa = 8;
        DigitsAbcissa = 0;
        TextForAbcissa = "λ [nm]";
        TextForMajorAxis = "rel. emission";
    }

    public bool FillCurve { get; set; } = true;
}

/// <summary>
/// The CIE chromaticity charts (xy 1931, uv 1960, u'v' 1976): the spectral locus, filled with its
/// colours when FillCurve is set, the Planckian locus and the given points. The limits are those
/// of the xy chart (its background spans x 0 to 0.8 and y 0 to 0.9); the uv charts set their own.
/// </summary>
public class CieChromaticityChartSettings : AxisLimitsSettings
{
    public CieChromaticityChartSettings()
    {
        MaxLimitAbcissa = 0.8;
        StepCountAbcissa = 8;
        MaxLimitMajorAxis = 0.9;
        StepCountMajorAxis = 9;
        TextForAbcissa = "x";
        TextForMajorAxis = "y";
    }

    public bool FillCurve { get; set; } = true;
    public bool DrawBlackBody { get; set; } = true;
    public LandenoColor BlackBodyPenColor { get; set; } = LandenoColors.Black;
    public bool DrawHighlights { get; set; } = true;
}

/// <summary>
/// The ANSI binning chart: the 7-step and 4-step quadrangles in CIE xy, their mid points and the
/// given points.
/// </summary>
public class AnsiBinningChartSettings : AxisLimitsSettings
{
    public AnsiBinningChartSettings()
    {
        MinLimitAbcissa = 0.25;
        MaxLimitAbcissa = 0.55;
        StepCountAbcissa = 6;
        DigitsAbcissa = 2;
        MinLimitMajorAxis = 0.3;
        MaxLimitMajorAxis = 0.45;
        StepCountMajorAxis = 3;
        DigitsMajorAxis = 2;
        TextForAbcissa = "x";
        TextForMajorAxis = "y";
    }

    public LandenoColor Step7StrokeColour { get; set; } = LandenoColors.Black;
    public LandenoColor Step4StrokeColour { get; set; } = LandenoColors.Blue;
    public string Step7LegendText { get; set; } = "7-step SDCM";
    public string Step4LegendText { get; set; } = "4-step SDCM";
    public bool ShowMidPoints { get; set; } = true;
    public bool HighlightCoords { get; set; } = true;
}

/// <summary>
/// The TM-30 colour vector graphic: test and reference gamut in the a'b' plane.
/// </summary>
public class ColourVectorChartSettings : AxisLimitsSettings
{
    public ColourVectorChartSettings()
    {
        MinLimitAbcissa = -40;
        MaxLimitAbcissa = 40;
        StepCountAbcissa = 8;
        DigitsAbcissa = 0;
        MinLimitMajorAxis = -40;
        MaxLimitMajorAxis = 40;
        StepCountMajorAxis = 8;
        DigitsMajorAxis = 0;
        TextForAbcissa = "a'";
        TextForMajorAxis = "b'";
    }

    public ColourVectorStyle ColourVectorStyle { get; set; } = ColourVectorStyle.NormalizedGamut;
    public LandenoColor TestColour { get; set; } = LandenoColors.Red;
    public LandenoColor ReferenceColour { get; set; } = LandenoColors.Black;
    public double StrokeWidthTest { get; set; } = 2;
    public double StrokeWidthReference { get; set; } = 1;
    public string TextForTestSpectrum { get; set; } = "Test";
    public string TextForRefernceSpectrum { get; set; } = "Reference";
}

/// <summary>
/// The TM-30 Rf/Rg chart: fidelity index Rf on the abscissa, gamut index Rg on the major axis.
/// </summary>
public class RfRgChartSettings : AxisLimitsSettings
{
    public RfRgChartSettings()
    {
        MinLimitAbcissa = 50;
        MaxLimitAbcissa = 100;
        StepCountAbcissa = 5;
        DigitsAbcissa = 0;
        MinLimitMajorAxis = 60;
        MaxLimitMajorAxis = 140;
        StepCountMajorAxis = 8;
        DigitsMajorAxis = 0;
        TextForAbcissa = "Rf";
        TextForMajorAxis = "Rg";
    }
}

/// <summary>
/// The hemispherical transmission chart: one transmission value (0 to 1) per Tregenza patch,
/// zenith first and then ring by ring from azimuth 0; ColorTable gives the colour of each band
/// [Item2, Item3) of percent values.
/// </summary>
public class HemisphericalTransmissionChartSettings : Settings
{
    public double[] TransmissionValues { get; set; } = new double[145];

    /// <summary>The rings of the coordinate system: nine, every 10° of the zenith angle.</summary>
    public double[] ThetaValues { get; set; } = [10, 20, 30, 40, 50, 60, 70, 80, 90];

    public List<Tuple<LandenoColor, double, double>> ColorTable { get; set; } =
    [
        new(new LandenoColor(49, 54, 149), 0, 10),
        new(new LandenoColor(69, 117, 180), 10, 20),
        new(new LandenoColor(116, 173, 209), 20, 30),
        new(new LandenoColor(171, 217, 233), 30, 40),
        new(new LandenoColor(224, 243, 248), 40, 50),
        new(new LandenoColor(254, 224, 144), 50, 60),
        new(new LandenoColor(253, 174, 97), 60, 70),
        new(new LandenoColor(244, 109, 67), 70, 80),
        new(new LandenoColor(215, 48, 39), 80, 90),
        new(new LandenoColor(165, 0, 38), 90, 100)
    ];

    public string TransmissionText { get; set; } = "Transmission";
    public bool DrawInterpolated { get; set; }
    public bool ShowValueUnit { get; set; } = true;
    public bool ShowColourTable { get; set; } = true;
}

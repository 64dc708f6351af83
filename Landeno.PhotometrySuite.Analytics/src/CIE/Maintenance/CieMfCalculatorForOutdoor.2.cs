/*
 * Supplies component factors for outdoor maintenance-factor calculations from fixed lookup tables.
 * It covers lamp lumen maintenance and lamp survival by lamp type and burning time, and luminaire
 * maintenance by luminaire type, pollution category and interval. It also gives a building-opening
 * factor by pollution category and environment. Each LLMF and LSF row holds five values that line
 * up with the five entries of PollutionCategory, and both are handed, with the burning time, to
 * the inherited GetUserDefinedLlmf or GetUserDefinedLsf. User-supplied LMF curves go instead to
 * ValueTable.GetValueFromParams. The class declares no instance fields, and the static tables are
 * only read, so calls need no particular order.
 */
namespace Landeno.PhotometrySuite.Analytics.CIE.Maintenance;

using Landeno.PhotometrySuite.Analytics.Public;

/// <summary>
/// GetLlmf and GetLsf call the inherited GetUserDefinedLlmf and GetUserDefinedLsf from
/// CieMfCalculator, passing one table row at a time.
/// </summary>
internal class CieMfCalculatorForOutdoor : CieMfCalculator, ICieMfCalculatorForOutdoor
{
    /// <summary>
    /// Five marks from 4000 to 12000 in steps of 2000. They serve as the axis paired with every
    /// five-value LLMF and LSF row, and GetLampSurvivalTime returns the last of them.
    /// </summary>
    private static readonly int[] PollutionCategory = [4000, 6000, 8000, 10000, 12000];

    // The lsf values for standard lamps. Incandescent, Halogen, FluorescentTriPhosphorElectronicBallast, FluorescentTriPhosphorLowLossBallast, FluorescentHaloPhosphate, CompactFluorescent, Mercury, MetalHalide, CeramicMetalHalide, HighPressureSodium, LowPressureSodium, LightEmittingDiode
    private static readonly Dictionary<CieMfLampType, double[]> LsfTable = new()
    {
        {               CieMfLampType.Incandescent, [0, 0, 0, 0, 0 ] },
        {                    CieMfLampType.Halogen, [0, 0, 0, 0, 0 ] },
        {CieMfLampType.FluorescentTriPhosphorElectronicBallast, [0.99, 0.99, 0.99, 0.98, 0.96] },
        { CieMfLampType.FluorescentTriPhosphorLowLossBallast, [0.99, 0.99, 0.99, 0.98, 0.96] },
        {        CieMfLampType.FluorescentHaloPhosphate,            [0.99, 0.98, 0.93, 0.86, 0.70  ]},
        {             CieMfLampType.CompactFluorescent, [0.98, 0.94, 0.90, 0.78, 0.50]},
        {                     CieMfLampType.Mercury,    [0.93, 0.91, 0.87, 0.82, 0.76]},
        {                  CieMfLampType.MetalHalide,   [0.98, 0.97, 0.94, 0.92, 0.88]},
        {          CieMfLampType.CeramicMetalHalide,    [0.98, 0.97, 0.94, 0.92, 0.88]},
        {            CieMfLampType.HighPressureSodium,  [0.98, 0.96, 0.94, 0.92, 0.89]},
        {             CieMfLampType.LowPressureSodium,  [0.92, 0.86, 0.80, 0.74, 0.62]},
        {          CieMfLampType.LightEmittingDiode,    [1, 1, 1, 1, 1]},
    };

    // Incandescent, Halogen, FluorescentTriPhosphorElectronicBallast, FluorescentTriPhosphorLowLossBallast, FluorescentHaloPhosphate, CompactFluorescent, Mercury, MetalHalide, CeramicMetalHalide, HighPressureSodium, LowPressureSodium, LightEmittingDiode
    private static readonly Dictionary<CieMfLampType, double[]> LlmfTable = new()
    {
        {               CieMfLampType.Incandescent, [0, 0,  0, 0, 0 ] },
        {                    CieMfLampType.Halogen, [0, 0,  0, 0, 0 ] },
        {CieMfLampType.FluorescentTriPhosphorElectronicBallast, [.95, .94, .93, .92, .91] },
        { CieMfLampType.FluorescentTriPhosphorLowLossBallast, [.95, .94, .93, .92, .91] },
        {        CieMfLampType.FluorescentHaloPhosphate, [.82, .78, .74, .72, .71]},
        {             CieMfLampType.CompactFluorescent, [.91, .88, .86, .85, .84]},
        {                     CieMfLampType.Mercury, [.87, .83, .80, .78, .76]},
        {                  CieMfLampType.MetalHalide, [.82, .78, .76, .74, .73]},
        {          CieMfLampType.CeramicMetalHalide, [.82, .78, .76, .74, .73]},
        {            CieMfLampType.HighPressureSodium, [.98, .97, .94, .91, .90]},
        {             CieMfLampType.LowPressureSodium, [.98, .96, .93, .90, .87]},
        {          CieMfLampType.LightEmittingDiode, [1, 1, 1, 1, 1]},
    };

    // LMF taken from Appendix 2B: Typical MF values
    // http://center-for-environmental-optics.org/wp-content/uploads/2016/05/01-Handout-for-Course-150-Street-and-Area-Lighting.pdf
    private static readonly Dictionary<CieMfLuminaireType, List<LmfTableRow>> LmfTable =
        new()
        {
            {
                CieMfLuminaireType.OpenOrStandardClosed, [
                    new LmfTableRow(0.0, [1.00, 1.00, 1.00]),
                    new LmfTableRow(1.0, [0.82, 0.62, 0.53]),
                    new LmfTableRow(1.5, [0.80, 0.58, 0.48]),
                    new LmfTableRow(2.0, [0.79, 0.56, 0.45]),
                    new LmfTableRow(2.5, [0.78, 0.54, 0.43]),
                    new LmfTableRow(3.0, [0.78, 0.53, 0.42])
                ]
            },

            {
                CieMfLuminaireType.ClosedFluorescent,
                [
                    new LmfTableRow(0.0, [1.00, 1.00, 1.00]),
                    new LmfTableRow(1.0, [0.92, 0.90, 0.89]),
                    new LmfTableRow(1.5, [0.91, 0.88, 0.87]),
                    new LmfTableRow(2.0, [0.90, 0.86, 0.84]),
                    new LmfTableRow(2.5, [0.89, 0.84, 0.80]),
                    new LmfTableRow(3.0, [0.88, 0.82, 0.76])
                ]
            },

            {
                CieMfLuminaireType.ClosedOtherDischarge,
                [
                    new LmfTableRow(0.0, [1.00, 1.00, 1.00]),
                    new LmfTableRow(1.0, [0.93, 0.92, 0.91]),
                    new LmfTableRow(1.5, [0.92, 0.91, 0.90]),
                    new LmfTableRow(2.0, [0.91, 0.89, 0.88]),
                    new LmfTableRow(2.5, [0.90, 0.88, 0.85]),
                    new LmfTableRow(3.0, [0.90, 0.87, 0.83])
                ]
            }
        };

    // BuildingPollutionTable, taken from http://center-for-environmental-optics.org/wp-content/uploads/2016/05/01-Handout-for-Course-150-Street-and-Area-Lighting.pdf
    // EC-type     Very Clean Clean  Normal Dirty
    // Category 1  0.90      0.90   0.80   0.70
    // Category 2  0.80      0.80   0.75   0.70
    // Category 3  0.70      0.70   0.60   0.50
    private static readonly Dictionary<CieMfPollutionCategory, Dictionary<CieMfEnvironmentConditions, double>> PollutionTable =
        new()
        {
            {
                CieMfPollutionCategory.Low, new Dictionary<CieMfEnvironmentConditions, double>
                {
                    { CieMfEnvironmentConditions.VeryClean, 0.9 },
                    { CieMfEnvironmentConditions.Clean, 0.9 },
                    { CieMfEnvironmentConditions.Normal, 0.8 },
                    { CieMfEnvironmentConditions.Dirty, 0.7 }
                }
            },

            {
                CieMfPollutionCategory.Medium, new Dictionary<CieMfEnvironmentConditions, double>
                {
                    { CieMfEnvironmentConditions.VeryClean, 0.8 },
                    { CieMfEnvironmentConditions.Clean, 0.8 },
                    { CieMfEnvironmentConditions.Normal, 0.75 },
                    { CieMfEnvironmentConditions.Dirty, 0.7 }
                }
            },

            {
                CieMfPollutionCategory.High, new Dictionary<CieMfEnvironmentConditions, double>
                {
                    { CieMfEnvironmentConditions.VeryClean, 0.7 },
                    { CieMfEnvironmentConditions.Clean, 0.7 },
                    { CieMfEnvironmentConditions.Normal, 0.6 },
                    { CieMfEnvironmentConditions.Dirty, 0.5 }
                }
            }
        };

    /// <summary>
    /// The dictionary indexer throws KeyNotFoundException for a luminaire type without a list, and
    /// only three types have one. The pollution enum goes on as its integer value together with the
    /// interval. Each row pairs an interval from 0.0 to 3.0 with three factors, and the 0.0 row is
    /// 1.00 in every place.
    /// </summary>
    public double GetLmf(CieMfLuminaireType lumType, CieMfPollutionCategory pollution, DoublePositive interval) => LmfTable[lumType].GetLmf(interval, (int)pollution);

    /// <summary>
    /// mfValues[conditions] throws when that category has no curve. intervals.Length is passed as
    /// the point count, so the chosen curve needs at least as many values as there are intervals.
    /// </summary>
    public double GetUserDefinedLmf(double[] intervals, Dictionary<CieMfPollutionCategory, double[]> mfValues,
        CieMfPollutionCategory conditions, DoublePositive mfInterval) => ValueTable.GetValueFromParams(intervals, mfValues[conditions],
        intervals.Length, (double)mfInterval);

    /// <summary>
    /// Lamp types with no row, plus Incandescent and Halogen, return 1 before any lookup, so their
    /// all-zero rows are never read. Otherwise the lamp's five-value row goes to the base class
    /// with the PollutionCategory marks, the burning time as an int and the replacement flag.
    /// </summary>
    public double GetLlmf(CieMfLampType lampType, IntPositive burningTime, bool immediateLampReplacement) =>
        !LlmfTable.TryGetValue(lampType, out var llmfTable)  || lampType == CieMfLampType.Incandescent || lampType == CieMfLampType.Halogen
            ? 1
            : GetUserDefinedLlmf(PollutionCategory, llmfTable, llmfTable.Length, (int)burningTime, immediateLampReplacement);

    /// <summary>
    /// Gated exactly like GetLlmf, but against LsfTable. For LightEmittingDiode every entry is 1.
    /// For CompactFluorescent the row falls from 0.98 at the first mark to 0.50 at the last.
    /// </summary>
    public double GetLsf(CieMfLampType lampType, IntPositive burningTime, CieMfPollutionCategory pollution, bool immediateLampReplacement) =>
         !LsfTable.TryGetValue(lampType, out var lsfTable) || lampType == CieMfLampType.Incandescent || lampType == CieMfLampType.Halogen
            ? 1
            : GetUserDefinedLsf(PollutionCategory, lsfTable, lsfTable.Length, (int)burningTime, immediateLampReplacement);

    /// <summary>
    /// Every listed row other than Incandescent and Halogen has five entries. That makes lastIndex
    /// 4, and the result is PollutionCategory[4], which is 12000.
    /// </summary>
    public int GetLampSurvivalTime(CieMfLampType lampType)
    {
        // Unlisted types, Incandescent and Halogen share the same fixed answer of 1000 as an empty
        // row.
        if (!LsfTable.ContainsKey(lampType) || lampType == CieMfLampType.Incandescent || lampType == CieMfLampType.Halogen)
        {
            return 1000;
        }

        // ContainsKey above has already confirmed the key, so this indexer finds it.
        var lsfTable = LsfTable[lampType];

        // Check if lsfTable is not empty
        if (lsfTable.Length > 0)
        {
            // Get the last index
            var lastIndex = lsfTable.Length - 1;

            // Return the value from PollutionCategory at the last index
            return PollutionCategory[lastIndex];
        }

        // Default return value if LSF table is empty
        return 1000;
    }

    /// <summary>
    /// Returns 1 for any input, so multiplying by it leaves a product unchanged.
    /// </summary>
    public double GetRmf(float maintenanceInterval, CieMfPollutionCategory pollution)
    {
        return 1;
    }

    /// <summary>
    /// Looks up the category first and then the environment within it; a miss at either level
    /// leaves the result at 0.0. For example, High with Normal gives 0.6, and Low with Dirty gives
    /// 0.7. Within each category, VeryClean and Clean carry the same value.
    /// </summary>
    public double GetBuildingOpeningPollutionFactor(CieMfPollutionCategory pollution, CieMfEnvironmentConditions environment)
    {
        var result = 0.0;

        // nothing found then return 0.0
        if (PollutionTable.TryGetValue(pollution, out var environmentConditions) &&
            environmentConditions.TryGetValue(environment, out var value))
        {
            result = value;
        }

        return result;
    }
}

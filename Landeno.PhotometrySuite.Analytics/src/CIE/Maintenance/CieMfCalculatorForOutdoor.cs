/*
 * Supplies table-driven values for the outdoor CIE maintenance factor: Lmf by luminaire type and
 * interval, Llmf and Lsf by lamp type and burning time, a lamp survival time, and a factor for
 * pollution category combined with environment. The static constructor builds all tables once, and
 * the methods only read them afterwards. GetLlmf and GetLsf pass a five-entry row and the shared
 * PollutionCategory breakpoints to base-class helpers. LED types and lamp types missing from a
 * table get fixed defaults instead of a lookup, and GetRmf always returns 1.0.
 */
using Landeno.PhotometrySuite.Analytics.Abstractions;
using System.Collections.Generic;

namespace Landeno.PhotometrySuite.Analytics.CIE.Maintenance;

/// <summary>
/// Set of tables and methods to get specific values to calculate the CIE Maintenance factor
/// </summary>
public class CieMfCalculatorForOutdoor : CieMfCalculator, ICieMfCalculatorForOutdoor
{
    /// <summary>
    /// Five values per lamp type, one for each breakpoint in PollutionCategory. The all-zero LED
    /// rows are never read, because every method that uses this table returns early for LED and
    /// LedModule.
    /// </summary>
    private static readonly Dictionary<CieMfLampType, double[]> LsfTable;
    private static readonly Dictionary<CieMfLampType, double[]> LlmfTable;
    /// <summary>
    /// For each luminaire type, this holds rows keyed by interval from 0.0 to 3.0, each with three
    /// values. GetLmf picks the value by casting the pollution category to int, so that cast must
    /// fall within 0 to 2. The 0.0 row is 1.0 in every column.
    /// </summary>
    private static readonly Dictionary<CieMfLuminaireType, List<LmfTableRow>> LmfTable;
    /// <summary>
    /// Three pollution categories, each mapping four environment conditions to a factor. Clean and
    /// VeryClean share a value in every category.
    /// </summary>
    private static readonly Dictionary<CieMfPollutionCategory, Dictionary<CieMfEnvironmentConditions, double>> PollutionTable;
    /// <summary>
    /// Five ascending breakpoints that serve as the shared axis for the LlmfTable and LsfTable
    /// rows, so each of those rows needs five entries to line up.
    /// </summary>
    private static readonly int[] PollutionCategory;

    /// <summary>
    /// Runs once, before the first use of any static member. Every instance method reads the tables
    /// filled here.
    /// </summary>
    static CieMfCalculatorForOutdoor()
    {
        PollutionCategory = [4000, 6000, 8000, 10000, 12000];

        // table 18.2
        LmfTable = new Dictionary<CieMfLuminaireType, List<LmfTableRow>>
        {
            { CieMfLuminaireType.OpenLuminaireClass1, [
                new LmfTableRow(0.0, new[] { 1.0, 1.0, 1.0 }),
                new LmfTableRow(1.0, new[] { 0.82, 0.62, 0.53 }),
                new LmfTableRow(1.5, new[] { 0.80, 0.58, 0.48 }),
                new LmfTableRow(2.0, new[] { 0.79, 0.56, 0.45 }),
                new LmfTableRow(2.5, new[] { 0.78, 0.54, 0.43 }),
                new LmfTableRow(3.0, new[] { 0.78, 0.53, 0.42 }),
            ]},
            { CieMfLuminaireType.OpenLuminaireClass2, [
                new LmfTableRow(0.0, new[] { 1.0, 1.0, 1.0 }),
                new LmfTableRow(1.0, new[] { 0.92, 0.90, 0.89 }),
                new LmfTableRow(1.5, new[] { 0.91, 0.88, 0.87 }),
                new LmfTableRow(2.0, new[] { 0.90, 0.86, 0.84 }),
                new LmfTableRow(2.5, new[] { 0.89, 0.84, 0.80 }),
                new LmfTableRow(3.0, new[] { 0.88, 0.82, 0.76 }),
            ]},
            { CieMfLuminaireType.EnclosedLuminaire, [
                new LmfTableRow(0.0, new[] { 1.0, 1.0, 1.0 }),
                new LmfTableRow(1.0, new[] { 0.93, 0.92, 0.91 }),
                new LmfTableRow(1.5, new[] { 0.92, 0.91, 0.90 }),
                new LmfTableRow(2.0, new[] { 0.91, 0.89, 0.88 }),
                new LmfTableRow(2.5, new[] { 0.90, 0.88, 0.85 }),
                new LmfTableRow(3.0, new[] { 0.90, 0.87, 0.83 }),
            ]},
        };

        // table 18.3
        LlmfTable = new Dictionary<CieMfLampType, double[]>
        {
            { CieMfLampType.LED, [0, 0, 0, 0, 0] },
            { CieMfLampType.LedModule, [0, 0, 0, 0, 0] },
            { CieMfLampType.Fluorescent, [0.95, 0.94, 0.93, 0.92, 0.91] },
            { CieMfLampType.FluorescentCompact, [0.95, 0.94, 0.93, 0.92, 0.91] },  
            { CieMfLampType.Cfl26, [0.82, 0.78, 0.74, 0.72, 0.71] },
            { CieMfLampType.FluorescentCompactSwitchStart, [0.91, 0.88, 0.86, 0.85, 0.84] },
            { CieMfLampType.HighPressureMercury, [0.87, 0.83, 0.80, 0.78, 0.76] },
            { CieMfLampType.MetalHalide, [0.82, 0.78, 0.76, 0.74, 0.73] },
            { CieMfLampType.MetalHalideWithDischarge, [0.82, 0.78, 0.76, 0.74, 0.73] },
            { CieMfLampType.HalogenWebLeg, [0.98, 0.97, 0.94, 0.91, 0.90] },
            { CieMfLampType.LowVoltageHalogen, [0.98, 0.96, 0.93, 0.90, 0.87] },
            { CieMfLampType.IncandescentPsu, [1.0, 1.0, 1.0, 1.0, 1.0] },
        };

        LsfTable = new Dictionary<CieMfLampType, double[]>
        {
            { CieMfLampType.LED, [0, 0, 0, 0, 0] },
            { CieMfLampType.LedModule, [0, 0, 0, 0, 0] },
            { CieMfLampType.Fluorescent, [0.99, 0.99, 0.99, 0.98, 0.96] },
            { CieMfLampType.FluorescentCompact, [0.99, 0.99, 0.99, 0.98, 0.96] },
            { CieMfLampType.Cfl26, [0.99, 0.98, 0.93, 0.86, 0.7] },
            { CieMfLampType.FluorescentCompactSwitchStart, [0.98, 0.94, 0.90, 0.78, 0.50] },
            { CieMfLampType.HighPressureMercury, [0.93, 0.91, 0.87, 0.82, 0.76] },
            { CieMfLampType.MetalHalide, [0.98, 0.97, 0.94, 0.92, 0.88] },
            { CieMfLampType.MetalHalideWithDischarge, [0.98, 0.97, 0.94, 0.92, 0.88] },
            { CieMfLampType.HalogenWebLeg, [0.98, 0.96, 0.94, 0.92, 0.89] },
            { CieMfLampType.LowVoltageHalogen, [0.92, 0.86, 0.80, 0.74, 0.62] },
            { CieMfLampType.IncandescentPsu, [1.0, 1.0, 1.0, 1.0, 1.0] },
        };

        // Table 18.5
        PollutionTable = new Dictionary<CieMfPollutionCategory, Dictionary<CieMfEnvironmentConditions, double>>
        {
            { 
                CieMfPollutionCategory.FewLocalDowntown, new Dictionary<CieMfEnvironmentConditions, double>
                {
                    { CieMfEnvironmentConditions.Clean, 0.9 },
                    { CieMfEnvironmentConditions.VeryClean, 0.9 },
                    { CieMfEnvironmentConditions.BanlieuesProcheDeLaVille, 0.8 },
                    { CieMfEnvironmentConditions.Cities, 0.7 },
                }
            },
            {
                CieMfPollutionCategory.LightlyPolluted, new Dictionary<CieMfEnvironmentConditions, double>
                {
                    { CieMfEnvironmentConditions.Clean, 0.8 },
                    { CieMfEnvironmentConditions.VeryClean, 0.8 },
                    { CieMfEnvironmentConditions.BanlieuesProcheDeLaVille, 0.75 },
                    { CieMfEnvironmentConditions.Cities, 0.7 },
                }
            },
            {
                CieMfPollutionCategory.HeavilyPolluted, new Dictionary<CieMfEnvironmentConditions, double>
                {
                    { CieMfEnvironmentConditions.Clean, 0.7 },
                    { CieMfEnvironmentConditions.VeryClean, 0.7 },
                    { CieMfEnvironmentConditions.BanlieuesProcheDeLaVille, 0.6 },
                    { CieMfEnvironmentConditions.Cities, 0.5 },
                }
            },
        };
    }

    // Table 18.2
    public double GetLmf(CieMfLuminaireType lumType, CieMfPollutionCategory pollution, DoublePositive interval)
        => LmfTable[lumType].GetLmf(interval, (int)pollution);

    // Table 18.4, linear interpolation between value given
    public double GetUserDefinedLmf(double[] intervals, Dictionary<CieMfPollutionCategory, double[]> mfValues, CieMfPollutionCategory conditions, DoublePositive mfInterval)
        => ValueTable.GetValueFromParams(intervals, mfValues[conditions], intervals.Length, mfInterval);    

    public double GetLlmf(CieMfLampType lampType, IntPositive burningTime, bool immediateLampReplacement)
    {
        // in case of the lamp value can't be defined (LED...), we return 1
        if (!LlmfTable.ContainsKey(lampType) || lampType is CieMfLampType.LED or CieMfLampType.LedModule)
        {
            return 1.0;
        }

        // The row's own length is passed as the point count, which matches the five breakpoints.
        // burningTime is resolved against them in the base-class helper.
        return GetUserDefinedLlmf(PollutionCategory, LlmfTable[lampType], LlmfTable[lampType].Length, burningTime, immediateLampReplacement);
    }

    public double GetLsf(CieMfLampType lampType, IntPositive burningTime, CieMfPollutionCategory pollution, bool immediateLampReplacement)
    {
        // Uses the same defaults as GetLlmf: unknown lamp types and both LED types return 1.0
        // without reading LsfTable.
        if (!LsfTable.ContainsKey(lampType) || lampType is CieMfLampType.LED or CieMfLampType.LedModule)
        {
            return 1.0;
        }

        return GetUserDefinedLsf(PollutionCategory, LsfTable[lampType], LsfTable[lampType].Length, burningTime, immediateLampReplacement);
    }

    /// <summary>
    /// Every non-LED lamp type in LsfTable has five entries, so it resolves to
    /// PollutionCategory[4], which is 12000. Unknown and LED types fall back to 1000.
    /// </summary>
    public int GetLampSurvivalTime(CieMfLampType lampType)
    {
        if (!LsfTable.ContainsKey(lampType) || lampType is CieMfLampType.LED or CieMfLampType.LedModule)
        {
            return 1000;
        }

        // The last index of the row selects the breakpoint, so a row must never be longer than
        // PollutionCategory. An empty row also yields 1000.
        return LsfTable[lampType].Length == 0 ? 1000 : PollutionCategory[LsfTable[lampType].Length - 1];
    }

    public double GetRmf(float maintenanceInterval, CieMfPollutionCategory pollution)
    {
        // no accessible table that tells us how to take that into account
        return 1.0;
    }

    /// <summary>
    /// Returns 0.0 when either key is missing. No table entry has that value, since entries range
    /// from 0.5 to 0.9. For example, HeavilyPolluted with Cities gives 0.5, and LightlyPolluted
    /// with BanlieuesProcheDeLaVille gives 0.75.
    /// </summary>
    public double GetBuildingOpeningPollutionFactor(CieMfPollutionCategory pollution, CieMfEnvironmentConditions environment)
    {
        var mfValue = 0.0;

        // wrong parameters
        if (!PollutionTable.ContainsKey(pollution))
        {
            return mfValue;
        }

        // wrong parameters
        if (!PollutionTable[pollution].ContainsKey(environment))
        {
            return mfValue;
        }

        mfValue = PollutionTable[pollution][environment];
        return mfValue;
    }
}

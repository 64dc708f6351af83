/*
 * Looks up MF values and lamp-change intervals in fixed static tables, and passes user-supplied MF
 * curves to a Core.Calculation.ValueTable. LED values come from a three-level nested dictionary
 * keyed by lamp type, then luminaire type, then lifetime. Each leaf holds three numbers, picked by
 * the integer value of a JiegMfEnvironment. Each lookup checks its keys from the outermost level
 * inward and throws ArgumentException naming the first key that is missing. GetDurationTimeForLed
 * lists the lifetimes the table holds for the two ML70 lamp types. No method here writes the
 * static tables, so every instance reads the same data.
 */
using Landeno.PhotometrySuite.Analytics.Abstractions;

namespace Landeno.PhotometrySuite.Analytics.JIEG.Maintenance;

public class JiegMfCalculator : IJiegMfCalculator
{
    /// <summary>
    /// Built from three empty collections and held per instance, unlike the static tables. Only
    /// GetUserDefinedMf uses it, and it passes all of its data in as call arguments.
    /// </summary>
    private readonly Core.Interfaces.IValueTable ValueTable = new Core.Calculation.ValueTable([], [], []);
    
    /// <summary>
    /// Returns one value from MfTableForLed. The lamp type picks the first level, the luminaire
    /// type the second and the lifetime the third, and (int)environment is the index into the
    /// three-element leaf. An environment whose integer value lies outside 0 to 2 is not checked
    /// here and ends in IndexOutOfRangeException from the array access.
    /// </summary>
    public double GetMfForLed(JiegMfLuminaireType lumType, JiegMfLampType lampType, JiegMfEnvironment environment, JiegMfLifetime mfLifetime)
    {
        // The three ContainsKey checks run in nesting order, so a call with both a bad lamp type
        // and a bad lifetime reports only the lamp type. Each check must come before the indexer
        // one level down, which would otherwise throw KeyNotFoundException instead of the
        // ArgumentException callers see.
        if (!MfTableForLed.ContainsKey(lampType))
            throw new ArgumentException("JiegMfLampType is not allowed!");
        if (!MfTableForLed[lampType].ContainsKey(lumType))
            throw new ArgumentException("JiegMfLuminaireType is not allowed!");
        if (!MfTableForLed[lampType][lumType].ContainsKey(mfLifetime))
            throw new ArgumentException("JiegMfLifetime is not allowed!");
        // Example: LED_ML70_40, LED_DUSTPROOF and _20000h select {0.94, 0.91, 0.87}, and an
        // environment whose integer value is 1 returns 0.91. LED_ML70_60 with _100000h fails the
        // lifetime check, because that lamp type has no such row.
        return MfTableForLed[lampType][lumType][mfLifetime][(int)environment];
    }

    /// <summary>
    /// Reads the MF row for conditions from mfValues and hands it to ValueTable.GetValueFromParams,
    /// together with intervals, intervals.Length as the point count, and mfInterval. The result is
    /// exactly what that call returns; nothing here compares the lengths of the row and the
    /// intervals.
    /// </summary>
    public double GetUserDefinedMf(double[] intervals, Dictionary<JiegMfEnvironment, double[]> mfValues,
        JiegMfEnvironment conditions, DoublePositive mfInterval)
    {
        // A conditions value with no entry in mfValues makes the dictionary indexer throw
        // KeyNotFoundException before ValueTable is reached. A null intervals array then fails on
        // .Length.
        return ValueTable.GetValueFromParams(intervals, mfValues[conditions], intervals.Length, mfInterval);
    }

    /// <summary>
    /// Interval for lamp types listed in LampChangingIntervalsOther. Any lamp type without an
    /// entry, such as LED_ML70_40 or FLUORESCENT_T5, throws ArgumentException.
    /// </summary>
    public int GetLampChangingInterval(JiegMfLampType lampType)
    {
        if (!LampChangingIntervalsOther.ContainsKey(lampType))
            throw new ArgumentException("Not valid for conventional lamp types!");
        return LampChangingIntervalsOther[lampType];
    }

    /// <summary>
    /// Interval for an LED lifetime. Every key in LampChangingIntervalsLED maps to the number in
    /// its own member name, so _34000h gives 34000.
    /// </summary>
    public int GetLampChangingInterval(JiegMfLifetime lifetime)
    {
        if (!LampChangingIntervalsLED.ContainsKey(lifetime))
            throw new ArgumentException("Not valid for LED lamp types!");
        return LampChangingIntervalsLED[lifetime];
    }

    /// <summary>
    /// Returns the lifetime list for LED_ML70_40 or LED_ML70_60, in ascending order. Every other
    /// lamp type throws, LED_M70_05 included, even though MfTableForLed holds rows for it. The
    /// returned object is the shared static array itself.
    /// </summary>
    public IEnumerable<JiegMfLifetime> GetDurationTimeForLed(JiegMfLampType lampType)
    {
        if (lampType is (JiegMfLampType.LED_ML70_40) or (JiegMfLampType.LED_ML70_60))
        {
            return lampType is (JiegMfLampType.LED_ML70_40) ? DurationOfLedMl70_40 : DurationOfLedMl70_60;
        }
        throw new ArgumentException("Not valid for conventional lamp types!");
    }

    /// <summary>
    /// Must list exactly the lifetime keys that every luminaire type shares under LED_ML70_40 in
    /// MfTableForLed. A lifetime added to one but not the other would be offered to callers yet
    /// rejected by GetMfForLed, or the reverse.
    /// </summary>
    private static readonly JiegMfLifetime[] DurationOfLedMl70_40 =
    [
        JiegMfLifetime._6000h,
        JiegMfLifetime._12000h,
        JiegMfLifetime._20000h,
        JiegMfLifetime._34000h,
        JiegMfLifetime._50000h,
        JiegMfLifetime._100000h
    ];

    /// <summary>
    /// The same rule holds for LED_ML70_60, whose table rows stop at _50000h, so _100000h is left
    /// out here.
    /// </summary>
    private static readonly JiegMfLifetime[] DurationOfLedMl70_60 =
    [
        JiegMfLifetime._6000h,
        JiegMfLifetime._12000h,
        JiegMfLifetime._20000h,
        JiegMfLifetime._34000h,
        JiegMfLifetime._50000h
    ];

    /// <summary>
    /// Keyed by lifetime, it holds all six lifetimes that appear anywhere in MfTableForLed.
    /// </summary>
    private static readonly Dictionary<JiegMfLifetime, int> LampChangingIntervalsLED = new Dictionary<JiegMfLifetime, int>()
    {
        { JiegMfLifetime._6000h, 6000 },
        { JiegMfLifetime._12000h, 12000 },
        { JiegMfLifetime._20000h, 20000 },
        { JiegMfLifetime._34000h, 34000 },
        { JiegMfLifetime._50000h, 50000 },
        { JiegMfLifetime._100000h, 100000 }
    };
    
    /// <summary>
    /// Keyed by lamp type, with six entries. LED_OTHER is listed here, while the HID types and the
    /// T5 and T2 fluorescent types have no entry.
    /// </summary>
    private static readonly Dictionary<JiegMfLampType, int> LampChangingIntervalsOther = new Dictionary<JiegMfLampType, int>() 
    {
        { JiegMfLampType.INCAN_GLS, 1000 }, { JiegMfLampType.INCAN_TUNGSTEN, 3000 },
        { JiegMfLampType.INCAN_HALOGEN, 3000 }, { JiegMfLampType.LED_OTHER, 10000 },
        { JiegMfLampType.FLUORESCENT_T8, 10000 }, { JiegMfLampType.FLUORESCENT_T12, 10000 }
    };
    
    /// <summary>
    /// Keys run lamp type, then luminaire type, then lifetime. This is the reverse of the
    /// luminaire-first MfTableForOther in the derived calculators. Each leaf has exactly three
    /// entries, indexed by (int)environment. The LED_M70_05 rows start at _12000h, so _6000h is
    /// rejected for it.
    /// </summary>
    private static readonly Dictionary<JiegMfLampType, Dictionary<JiegMfLuminaireType, Dictionary<JiegMfLifetime, double[]>>> MfTableForLed
        = new Dictionary<JiegMfLampType, Dictionary<JiegMfLuminaireType, Dictionary<JiegMfLifetime, double[]>>>()
        {
            {
                JiegMfLampType.LED_ML70_40,
                new Dictionary<JiegMfLuminaireType, Dictionary<JiegMfLifetime, double[]>>()
                {
                    {
                        JiegMfLuminaireType.LED_DUSTPROOF,
                        new Dictionary<JiegMfLifetime, double[]>()
                        {
                            {JiegMfLifetime._6000h, new double[] {0.97, 0.96, 0.94}},
                            {JiegMfLifetime._12000h, new double[] {0.96, 0.93, 0.91}},
                            {JiegMfLifetime._20000h, new double[] {0.94, 0.91, 0.87}},
                            {JiegMfLifetime._34000h, new double[] {0.93, 0.89, 0.84}},
                            {JiegMfLifetime._50000h, new double[] {0.9, 0.85, 0.79}},
                            {JiegMfLifetime._100000h, new double[] {0.63, 0.57, 0.48}}
                        }
                    },
                    {
                        JiegMfLuminaireType.LED_OPEN,
                        new Dictionary<JiegMfLifetime, double[]>()
                        {
                            { JiegMfLifetime._6000h, new double[] {0.95, 0.94, 0.92}},
                            {JiegMfLifetime._12000h, new double[] {0.94, 0.91, 0.89}},
                            {JiegMfLifetime._20000h, new double[] {0.92, 0.89, 0.87}},
                            {JiegMfLifetime._34000h, new double[] {0.89, 0.85, 0.81}},
                            {JiegMfLifetime._50000h, new double[] {0.86, 0.82, 0.76}},
                            {JiegMfLifetime._100000h, new double[] {0.57, 0.51, 0.44}}
                        }
                    },
                    {
                        JiegMfLuminaireType.LED_ENCLOSED,
                        new Dictionary<JiegMfLifetime, double[]>()
                        {
                            {JiegMfLifetime._6000h, new double[] {0.91, 0.9, 0.89}},
                            {JiegMfLifetime._12000h, new double[] {0.9, 0.88, 0.85}},
                            {JiegMfLifetime._20000h, new double[] {0.88, 0.84, 0.81}},
                            {JiegMfLifetime._34000h, new double[] {0.86, 0.82, 0.77}},
                            {JiegMfLifetime._50000h, new double[] {0.83, 0.78, 0.72}},
                            {JiegMfLifetime._100000h, new double[] {0.52, 0.46, 0.4}}
                        }
                    }
                }
            },
            {
                JiegMfLampType.LED_ML70_60,
                new Dictionary<JiegMfLuminaireType, Dictionary<JiegMfLifetime, double[]>>()
                {
                    {
                        JiegMfLuminaireType.LED_DUSTPROOF,
                        new Dictionary<JiegMfLifetime, double[]>()
                        {
                            { JiegMfLifetime._6000h, new double[] {0.97, 0.97, 0.94}},
                            {JiegMfLifetime._12000h, new double[] {0.97, 0.95, 0.92}},
                            {JiegMfLifetime._20000h, new double[] {0.95, 0.93, 0.89}},
                            {JiegMfLifetime._34000h, new double[] {0.93, 0.9, 0.86}},
                            {JiegMfLifetime._50000h, new double[] {0.9, 0.86, 0.8}},
                        }
                    },
                    {
                        JiegMfLuminaireType.LED_OPEN,
                        new Dictionary<JiegMfLifetime, double[]>()
                        {
                            {JiegMfLifetime._6000h, new double[] {0.97, 0.95, 0.93}},
                            {JiegMfLifetime._12000h, new double[] {0.95, 0.93, 0.9}},
                            {JiegMfLifetime._20000h, new double[] {0.93, 0.9, 0.88}},
                            {JiegMfLifetime._34000h, new double[] {0.91, 0.87, 0.84}},
                            {JiegMfLifetime._50000h, new double[] {0.87, 0.84, 0.79}},
                        }
                    },
                    {
                        JiegMfLuminaireType.LED_ENCLOSED,
                        new Dictionary<JiegMfLifetime, double[]>()
                        {
                            {JiegMfLifetime._6000h, new double[] {0.92, 0.91, 0.9}},
                            {JiegMfLifetime._12000h, new double[] {0.89, 0.88, 0.85}},
                            {JiegMfLifetime._20000h, new double[] {0.87, 0.85, 0.82}},
                            {JiegMfLifetime._34000h, new double[] {0.84, 0.82, 0.78}},
                            {JiegMfLifetime._50000h, new double[] {0.82, 0.77, 0.74}},
                        }
                    }
                }
            },
            {
                JiegMfLampType.LED_M70_05,
                new Dictionary<JiegMfLuminaireType, Dictionary<JiegMfLifetime, double[]>>()
                {
                    {
                        JiegMfLuminaireType.LED_DUSTPROOF, new Dictionary<JiegMfLifetime, double[]>()
                        {
                            { JiegMfLifetime._12000h, new double[] {0.97, 0.96, 0.94}},
                            {JiegMfLifetime._20000h, new double[] {0.96, 0.95, 0.92}},
                            {JiegMfLifetime._34000h, new double[] {0.95, 0.93, 0.9}},
                            {JiegMfLifetime._50000h, new double[] {0.94, 0.92, 0.86}},
                            {JiegMfLifetime._100000h, new double[] {0.89, 0.84, 0.78}},
                        }
                    },
                    {
                        JiegMfLuminaireType.LED_OPEN,
                        new Dictionary<JiegMfLifetime, double[]>()
                        {
                            {JiegMfLifetime._12000h, new double[] {0.95, 0.93, 0.91}},
                            {JiegMfLifetime._20000h, new double[] {0.94, 0.92, 0.89}},
                            {JiegMfLifetime._34000h, new double[] {0.93, 0.91, 0.87}},
                            {JiegMfLifetime._50000h, new double[] {0.91, 0.9, 0.84}},
                            {JiegMfLifetime._100000h, new double[] {0.85, 0.79, 0.72}},
                        }
                    },
                    {
                        JiegMfLuminaireType.LED_ENCLOSED,
                        new Dictionary<JiegMfLifetime, double[]>()
                        {
                            {JiegMfLifetime._12000h, new double[] {0.93, 0.91, 0.89}},
                            {JiegMfLifetime._20000h, new double[] {0.91, 0.9, 0.86}},
                            {JiegMfLifetime._34000h, new double[] {0.91, 0.88, 0.83}},
                            {JiegMfLifetime._50000h, new double[] {0.89, 0.85, 0.8}},
                            {JiegMfLifetime._100000h, new double[] {0.83, 0.76, 0.69}},
                        }
                    }
                }
            }
        };
}

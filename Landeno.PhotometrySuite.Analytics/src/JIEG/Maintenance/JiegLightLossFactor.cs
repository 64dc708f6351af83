/*
 * Looks up lighting maintenance factors and lamp-changing intervals from fixed tables, and derives
 * a user-defined factor from caller-supplied intervals and values. The base class holds the LED
 * factor table, the allowed LED lifetimes and both interval tables. The indoor and outdoor
 * subclasses each add their own table for conventional (non-LED) lamps. Those two tables share all
 * keys and differ only in the FLR and FHF rows under PermitsSimpleCleaningAndMaintenance and four
 * rows under NotSealedLikeStreetLighting. Every table getter checks its keys with ContainsKey and
 * throws ArgumentException before indexing. The environment enum is then cast to int and used as
 * an index into a three-element array.
 */
using Landeno.PhotometrySuite.Analytics.Public;
using Landeno.PhotometrySuite.Core.Public;
using Landeno.PhotometrySuite.Core;

namespace Landeno.PhotometrySuite.Analytics.JIEG.Maintenance;

/// <summary>
/// Base calculator shared by the indoor and outdoor variants; all its tables are static, so the
/// only per-instance state is the value table used for user-defined factors.
/// </summary>
internal class JiegMfCalculator : IJiegMfCalculator {

    /// <summary>
    /// Built with three empty collections; GetUserDefinedMf supplies the interval and value data on
    /// every call instead of relying on what is stored here.
    /// </summary>
    private readonly IValueTable ValueTable = Module.CreateValueTable([], [], []);

    /// <summary>
    /// Allowed lifetimes for LEDL70_40; H60000 is absent here just as it is absent from that lamp's
    /// block in MfTableForLed, so the two must be changed together.
    /// </summary>
    private static readonly JiegMfLifetime[] DurationOfLedMl70_40 = { JiegMfLifetime.H10000, JiegMfLifetime.H20000, JiegMfLifetime.H40000 };
    /// <summary>
    /// Allowed lifetimes for LEDL70_60, covering all four lifetime keys of that lamp's block in
    /// MfTableForLed.
    /// </summary>
    private static readonly JiegMfLifetime[] DurationOfLedMl70_60 = { JiegMfLifetime.H10000, JiegMfLifetime.H20000, JiegMfLifetime.H40000, JiegMfLifetime.H60000 };

    /// <summary>
    /// Hours between lamp changes for LED lamps, keyed by rated lifetime; each value equals the
    /// hour count in the key name, for example H40000 maps to 40000.
    /// </summary>
    private static readonly Dictionary<JiegMfLifetime, int> LampChangingIntervalsLED = new() {
        { JiegMfLifetime.H10000, 10000 },
        { JiegMfLifetime.H20000, 20000 },
        { JiegMfLifetime.H40000, 40000 },
        { JiegMfLifetime.H60000, 60000 },
    };

    /// <summary>
    /// Hours between lamp changes for conventional lamps; neither LED lamp type is a key here, so
    /// LED lamps must use the lifetime-based overload of GetLampChangingInterval.
    /// </summary>
    private static readonly Dictionary<JiegMfLampType, int> LampChangingIntervalsOther = new() {
        { JiegMfLampType.HighPressureSodiumLampNH, 20000},
        { JiegMfLampType.MercuryFluorescentLampHF, 10000},
        { JiegMfLampType.MetalHalideLampML, 8000},
        { JiegMfLampType.MetalHalideLampM, 7000},
        { JiegMfLampType.CompactSelfBallastedFluorescentLampEFA, 5000},
        { JiegMfLampType.CompactFluorescentLampFHT, 8000},
        { JiegMfLampType.FluorescentLampFLR, 10000},
        { JiegMfLampType.FluorescentLampFHF, 10000},
        { JiegMfLampType.KryptonIncandescentLampLDS, 2000},
        { JiegMfLampType.TungstenHalogenLampJD, 2000},
        { JiegMfLampType.IncandescentLampLW, 1000}
    };

    // Maintenance factor table for the LED lamps
    // The keys represent in order: 1 LED Lamp Type, 2 Type of Luminaire, 3 Luminaire operating hours
    private static readonly Dictionary<JiegMfLampType, Dictionary<JiegMfLuminaireType, Dictionary<JiegMfLifetime, double[]>>> MfTableForLed = new() {
        {
            JiegMfLampType.LEDL70_40, new Dictionary<JiegMfLuminaireType, Dictionary<JiegMfLifetime, double[]>> {
            {
                JiegMfLuminaireType.PermitsSimpleCleaningAndMaintenance, new Dictionary<JiegMfLifetime, double[]> {
                    { JiegMfLifetime.H10000, new [] { 0.91, 0.88, 0.83 } },
                    { JiegMfLifetime.H20000, new [] { 0.83, 0.81, 0.77 } },
                    { JiegMfLifetime.H40000, new [] { 0.69, 0.67, 0.63 } }
                }
            },
            {
                JiegMfLuminaireType.NotSealedLikeIndoor, new Dictionary<JiegMfLifetime, double[]> {
                    { JiegMfLifetime.H10000, new [] { 0.88, 0.83, 0.74 } },
                    { JiegMfLifetime.H20000, new [] { 0.81, 0.77, 0.68 } },
                    { JiegMfLifetime.H40000, new [] { 0.67, 0.63, 0.56 } }
                }
            },
            {
                JiegMfLuminaireType.NotSealedLikeStreetLighting, new Dictionary<JiegMfLifetime, double[]> {
                    { JiegMfLifetime.H10000, new [] { 0.83, 0.79, 0.74 } },
                    { JiegMfLifetime.H20000, new [] { 0.77, 0.72, 0.68 } },
                    { JiegMfLifetime.H40000, new [] { 0.63, 0.6, 0.56 } }
                }
            },
            {
                JiegMfLuminaireType.SealedType, new Dictionary<JiegMfLifetime, double[]> {
                    { JiegMfLifetime.H10000, new [] { 0.91, 0.88, 0.83 } },
                    { JiegMfLifetime.H20000, new [] { 0.83, 0.81, 0.77 } },
                    { JiegMfLifetime.H40000, new [] { 0.69, 0.67, 0.63 } }
                }
            }
        }
        },
        {
            JiegMfLampType.LEDL70_60, new Dictionary<JiegMfLuminaireType, Dictionary<JiegMfLifetime, double[]>> {
            {
                JiegMfLuminaireType.PermitsSimpleCleaningAndMaintenance, new Dictionary<JiegMfLifetime, double[]> {
                    { JiegMfLifetime.H10000, new [] { 0.93, 0.9, 0.86 } },
                    { JiegMfLifetime.H20000, new [] { 0.88, 0.86, 0.81 } },
                    { JiegMfLifetime.H40000, new [] { 0.78, 0.76, 0.72 } },
                    { JiegMfLifetime.H60000, new [] { 0.69, 0.67, 0.63 } }
                }
            },
            {
                JiegMfLuminaireType.NotSealedLikeIndoor, new Dictionary<JiegMfLifetime, double[]> {
                    { JiegMfLifetime.H10000, new [] { 0.9, 0.86, 0.76 } },
                    { JiegMfLifetime.H20000, new [] { 0.86, 0.81, 0.72 } },
                    { JiegMfLifetime.H40000, new [] { 0.76, 0.72, 0.64 } },
                    { JiegMfLifetime.H60000, new [] { 0.67, 0.63, 0.56 } }
                }
            },
            {
                JiegMfLuminaireType.NotSealedLikeStreetLighting, new Dictionary<JiegMfLifetime, double[]> {
                    { JiegMfLifetime.H10000, new [] { 0.86, 0.81, 0.76 } },
                    { JiegMfLifetime.H20000, new [] { 0.81, 0.77, 0.72 } },
                    { JiegMfLifetime.H40000, new [] { 0.72, 0.68, 0.64 } },
                    { JiegMfLifetime.H60000, new [] { 0.63, 0.6, 0.56 } }
                }
            },
            {
                JiegMfLuminaireType.SealedType, new Dictionary<JiegMfLifetime, double[]> {
                    { JiegMfLifetime.H10000, new [] { 0.93, 0.9, 0.86 } },
                    { JiegMfLifetime.H20000, new [] { 0.88, 0.86, 0.81 } },
                    { JiegMfLifetime.H40000, new [] { 0.78, 0.76, 0.72 } },
                    { JiegMfLifetime.H60000, new [] { 0.69, 0.67, 0.63 } }
                }
            }
        }
        }
    };

    /// <summary>
    /// Walks MfTableForLed in the nesting order lamp type, luminaire type, lifetime, checking each
    /// level before descending, so the exception message names the first key that is missing. A
    /// conventional lamp type fails the first check, and LEDL70_40 paired with H60000 fails the
    /// third. Example: LEDL70_60, NotSealedLikeStreetLighting, H40000 and an environment whose int
    /// value is 1 select { 0.72, 0.68, 0.64 } and return 0.68.
    /// </summary>
    public double GetMfForLed(JiegMfLuminaireType lumType, JiegMfLampType lampType, JiegMfEnvironment environment, JiegMfLifetime mfLifetime) {
        // Parameters checking
        if (!MfTableForLed.ContainsKey(lampType)) {
            throw new ArgumentException("JiegMfLampType is not allowed!");
        }

        if (!MfTableForLed[lampType].ContainsKey(lumType)) {
            throw new ArgumentException("JiegMfLuminaireType is not allowed!");
        }

        if (!MfTableForLed[lampType][lumType].ContainsKey(mfLifetime)) {
            throw new ArgumentException("JiegMfLifetime is not allowed!");
        }

        // Environment is not range-checked; the arrays have three entries, so an enum value
        // outside 0 to 2 throws IndexOutOfRangeException instead of ArgumentException.
        return MfTableForLed[lampType][lumType][mfLifetime][(int)environment];
    }

    /// <summary>
    /// Selects the caller's value array for the given condition and hands it to the value table
    /// together with the intervals, the interval count and the requested interval. A condition that
    /// is not a key in mfValues makes the Dictionary indexer throw KeyNotFoundException. The count
    /// passed is intervals.Length, so the selected value array is paired position by position with
    /// intervals.
    /// </summary>
    public double GetUserDefinedMf(double[] intervals, Dictionary<JiegMfEnvironment, double[]> mfValues, JiegMfEnvironment conditions, DoublePositive mfInterval) {
        // The explicit cast turns the DoublePositive operating interval into the plain double the
        // value table expects.
        return ValueTable.GetValueFromParams(intervals, mfValues[conditions], intervals.Length, (double)mfInterval);
    }

    /// <summary>
    /// Overload for conventional lamps, resolved by the lamp-type parameter; for example
    /// MetalHalideLampML returns 8000 and IncandescentLampLW returns 1000.
    /// </summary>
    public int GetLampChangingInterval(JiegMfLampType lampType) {
        // Both LED lamp types fall into this branch, since LampChangingIntervalsOther has no LED
        // keys.
        if (!LampChangingIntervalsOther.ContainsKey(lampType)) {
            throw new ArgumentException("Not valid for conventional lamp types!");
        }

        return LampChangingIntervalsOther[lampType];
    }

    /// <summary>
    /// Overload for LED lamps, keyed by rated lifetime rather than lamp type, because the LED
    /// interval depends only on the chosen lifetime.
    /// </summary>
    public int GetLampChangingInterval(JiegMfLifetime lifetime) {
        // All four lifetimes are present, so this branch is reached only by an enum value outside
        // those four.
        if (!LampChangingIntervalsLED.ContainsKey(lifetime)) {
            throw new ArgumentException("Not valid for LED lamp types!");
        }

        return LampChangingIntervalsLED[lifetime];
    }

    /// <summary>
    /// Tells callers which lifetimes GetMfForLed will accept for the given LED lamp type. Any
    /// conventional lamp type is rejected before a list is chosen.
    /// </summary>
    public IEnumerable<JiegMfLifetime> GetDurationTimeForLed(JiegMfLampType lampType) {
        if (lampType != JiegMfLampType.LEDL70_40 && lampType != JiegMfLampType.LEDL70_60) {
            throw new ArgumentException("Not valid for conventional lamp types!");
        }

        // The same static array instance is returned on every call. LEDL70_40 yields three
        // lifetimes and LEDL70_60 yields four.
        return lampType == JiegMfLampType.LEDL70_40 ? DurationOfLedMl70_40 : DurationOfLedMl70_60;
    }
}

/// <summary>
/// Indoor calculator: inherits the LED lookups and intervals and adds the indoor table for
/// conventional lamps.
/// </summary>
internal class JiegMfCalculatorForIndoor : JiegMfCalculator, IJiegMfCalculatorForIndoor {
    // Maintenance factor table for other lamps (not LED)
    // The keys represent in order: 1 Type of Luminaire, 2 Lamp Type
    private static readonly Dictionary<JiegMfLuminaireType, Dictionary<JiegMfLampType, double[]>> MfTableForOther = new() {
        {
            JiegMfLuminaireType.PermitsSimpleCleaningAndMaintenance, new Dictionary<JiegMfLampType, double[]> {
                { JiegMfLampType.IncandescentLampLW, new[] { 0.91, 0.89, 0.84 } },
                { JiegMfLampType.KryptonIncandescentLampLDS, new[] { 0.88, 0.86, 0.81 } },
                { JiegMfLampType.TungstenHalogenLampJD, new[] { 0.91, 0.89, 0.84 } },
                { JiegMfLampType.CompactSelfBallastedFluorescentLampEFA, new[] { 0.77, 0.74, 0.7 } },
                { JiegMfLampType.FluorescentLampFLR, new[] { 0.74, 0.7, 0.61 } },
                { JiegMfLampType.FluorescentLampFHF, new[] { 0.73, 0.69, 0.61 } },
                { JiegMfLampType.MercuryFluorescentLampHF, new[] { 0.8, 0.77, 0.73 } },
                { JiegMfLampType.HighPressureSodiumLampNH, new[] { 0.85, 0.83, 0.78 } },
                { JiegMfLampType.MetalHalideLampML, new[] { 0.55, 0.53, 0.5 } },
                { JiegMfLampType.MetalHalideLampM, new[] { 0.71, 0.69, 0.65 } },
                { JiegMfLampType.CompactFluorescentLampFHT, new[] { 0.72, 0.7, 0.66 } }
            }
        },
        {
            JiegMfLuminaireType.NotSealedLikeIndoor, new Dictionary<JiegMfLampType, double[]> {
                { JiegMfLampType.IncandescentLampLW, new[] { 0.84, 0.79, 0.7 } },
                { JiegMfLampType.KryptonIncandescentLampLDS, new[] { 0.81, 0.77, 0.67 } },
                { JiegMfLampType.TungstenHalogenLampJD, new[] { 0.84, 0.79, 0.7 } },
                { JiegMfLampType.CompactSelfBallastedFluorescentLampEFA, new[] { 0.7, 0.66, 0.58 } },
                { JiegMfLampType.FluorescentLampFLR, new[] { 0.74, 0.7, 0.61 } },
                { JiegMfLampType.FluorescentLampFHF, new[] { 0.73, 0.69, 0.61 } },
                { JiegMfLampType.MercuryFluorescentLampHF, new[] { 0.73, 0.69, 0.61 } },
                { JiegMfLampType.HighPressureSodiumLampNH, new[] { 0.78, 0.74, 0.65 } },
                { JiegMfLampType.MetalHalideLampML, new[] { 0.5, 0.47, 0.42 } },
                { JiegMfLampType.MetalHalideLampM, new[] { 0.65, 0.61, 0.54 } },
                { JiegMfLampType.CompactFluorescentLampFHT, new[] { 0.66, 0.63, 0.55 } }
            }
        },
        {
            JiegMfLuminaireType.NotSealedLikeStreetLighting, new Dictionary<JiegMfLampType, double[]> {
                { JiegMfLampType.IncandescentLampLW, new[] { 0.79, 0.74, 0.7 } },
                { JiegMfLampType.KryptonIncandescentLampLDS, new[] { 0.77, 0.72, 0.67 } },
                { JiegMfLampType.TungstenHalogenLampJD, new[] { 0.79, 0.74, 0.7 } },
                { JiegMfLampType.CompactSelfBallastedFluorescentLampEFA, new[] { 0.66, 0.62, 0.58 } },
                { JiegMfLampType.FluorescentLampFLR, new[] { 0.7, 0.66, 0.61 } },
                { JiegMfLampType.FluorescentLampFHF, new[] { 0.69, 0.65, 0.61 } },
                { JiegMfLampType.MercuryFluorescentLampHF, new[] { 0.69, 0.65, 0.61 } },
                { JiegMfLampType.HighPressureSodiumLampNH, new[] { 0.74, 0.7, 0.65 } },
                { JiegMfLampType.MetalHalideLampML, new[] { 0.47, 0.44, 0.42 } },
                { JiegMfLampType.MetalHalideLampM, new[] { 0.61, 0.58, 0.54 } },
                { JiegMfLampType.CompactFluorescentLampFHT, new[] { 0.63, 0.59, 0.55 } }
            }
        },
        {
            JiegMfLuminaireType.SealedType, new Dictionary<JiegMfLampType, double[]> {
                { JiegMfLampType.IncandescentLampLW, new[] { 0.89, 0.84, 0.79 } },
                { JiegMfLampType.KryptonIncandescentLampLDS, new[] { 0.86, 0.81, 0.77 } },
                { JiegMfLampType.TungstenHalogenLampJD, new[] { 0.89, 0.84, 0.79 } },
                { JiegMfLampType.CompactSelfBallastedFluorescentLampEFA, new[] { 0.74, 0.7, 0.66 } },
                { JiegMfLampType.FluorescentLampFLR, new[] { 0.78, 0.74, 0.7 } },
                { JiegMfLampType.FluorescentLampFHF, new[] { 0.78, 0.73, 0.69 } },
                { JiegMfLampType.MercuryFluorescentLampHF, new[] { 0.77, 0.73, 0.69 } },
                { JiegMfLampType.HighPressureSodiumLampNH, new[] { 0.83, 0.78, 0.74 } },
                { JiegMfLampType.MetalHalideLampML, new[] { 0.53, 0.5, 0.47 } },
                { JiegMfLampType.MetalHalideLampM, new[] { 0.69, 0.65, 0.61 } },
                { JiegMfLampType.CompactFluorescentLampFHT, new[] { 0.7, 0.66, 0.63 } }
            }
        }
    };

    /// <summary>
    /// Walks the indoor table in the order luminaire type then lamp type, the reverse of the LED
    /// table's nesting. LED lamp types are not keys here and fail the second check. Example:
    /// PermitsSimpleCleaningAndMaintenance, FluorescentLampFLR and an environment with int value 2
    /// return 0.61, where the outdoor table gives 0.74.
    /// </summary>
    public double GetMfForOther(JiegMfLuminaireType lumType, JiegMfLampType lampType, JiegMfEnvironment environment) {
        // Parameters checking
        if (!MfTableForOther.ContainsKey(lumType)) {
            throw new ArgumentException("JiegMfLuminaireType is not allowed!");
        }

        if (!MfTableForOther[lumType].ContainsKey(lampType)) {
            throw new ArgumentException("JiegMfLampType is not allowed!");
        }

        // As in GetMfForLed, the environment index is not checked against the three-entry array.
        return MfTableForOther[lumType][lampType][(int)environment];
    }
}

/// <summary>
/// Outdoor calculator: same shape as the indoor one, but its conventional-lamp table is protected
/// rather than private, so derived classes can read it. Its GetMfForOther is a separate,
/// non-virtual method, and the call resolves on the static type.
/// </summary>
internal class JiegMfCalculatorForOutdoor : JiegMfCalculator, IJiegMfCalculatorForOutdoor {
    // Maintenance factor table for other lamps (not LED)
    // The keys represent in order: 1 Type of Luminaire, 2 Lamp Type
    protected static readonly Dictionary<JiegMfLuminaireType, Dictionary<JiegMfLampType, double[]>> MfTableForOther = new() {
        {
            JiegMfLuminaireType.PermitsSimpleCleaningAndMaintenance, new Dictionary<JiegMfLampType, double[]> {
                { JiegMfLampType.IncandescentLampLW, new[] { 0.91, 0.89, 0.84 } },
                { JiegMfLampType.KryptonIncandescentLampLDS, new[] { 0.88, 0.86, 0.81 } },
                { JiegMfLampType.TungstenHalogenLampJD, new[] { 0.91, 0.89, 0.84 } },
                { JiegMfLampType.CompactSelfBallastedFluorescentLampEFA, new[] { 0.77, 0.74, 0.7 } },
                { JiegMfLampType.FluorescentLampFLR, new[] { 0.81, 0.78, 0.74 } },
                { JiegMfLampType.FluorescentLampFHF, new[] { 0.8, 0.78, 0.73} },
                { JiegMfLampType.MercuryFluorescentLampHF, new[] { 0.8, 0.77, 0.73 } },
                { JiegMfLampType.HighPressureSodiumLampNH, new[] { 0.85, 0.83, 0.78 } },
                { JiegMfLampType.MetalHalideLampML, new[] { 0.55, 0.53, 0.5 } },
                { JiegMfLampType.MetalHalideLampM, new[] { 0.71, 0.69, 0.65 } },
                { JiegMfLampType.CompactFluorescentLampFHT, new[] { 0.72, 0.7, 0.66 } }
            }
        },
        {
            JiegMfLuminaireType.NotSealedLikeIndoor, new Dictionary<JiegMfLampType, double[]> {
                { JiegMfLampType.IncandescentLampLW, new[] { 0.84, 0.79, 0.7 } },
                { JiegMfLampType.KryptonIncandescentLampLDS, new[] { 0.81, 0.77, 0.67 } },
                { JiegMfLampType.TungstenHalogenLampJD, new[] { 0.84, 0.79, 0.7 } },
                { JiegMfLampType.CompactSelfBallastedFluorescentLampEFA, new[] { 0.7, 0.66, 0.58 } },
                { JiegMfLampType.FluorescentLampFLR, new[] { 0.74, 0.7, 0.61 } },
                { JiegMfLampType.FluorescentLampFHF, new[] { 0.73, 0.69, 0.61} },
                { JiegMfLampType.MercuryFluorescentLampHF, new[] { 0.73, 0.69, 0.61 } },
                { JiegMfLampType.HighPressureSodiumLampNH, new[] { 0.78, 0.74, 0.65 } },
                { JiegMfLampType.MetalHalideLampML, new[] { 0.5, 0.47, 0.42 } },
                { JiegMfLampType.MetalHalideLampM, new[] { 0.65, 0.61, 0.54 } },
                { JiegMfLampType.CompactFluorescentLampFHT, new[] { 0.66, 0.63, 0.55 } }
            }
        },
        {
            JiegMfLuminaireType.NotSealedLikeStreetLighting, new Dictionary<JiegMfLampType, double[]> {
                { JiegMfLampType.IncandescentLampLW, new[] { 0.79, 0.74, 0.7 } },
                { JiegMfLampType.KryptonIncandescentLampLDS, new[] { 0.77, 0.72, 0.67 } },
                { JiegMfLampType.TungstenHalogenLampJD, new[] { 0.79, 0.74, 0.7 } },
                { JiegMfLampType.CompactSelfBallastedFluorescentLampEFA, new[] { 0.66, 0.62, 0.58 } },
                { JiegMfLampType.FluorescentLampFLR, new[] { 0.7, 0.66, 0.61 } },
                { JiegMfLampType.FluorescentLampFHF, new[] { 0.69, 0.65, 0.61} },
                { JiegMfLampType.MercuryFluorescentLampHF, new[] { 0.73, 0.69, 0.65 } },
                { JiegMfLampType.HighPressureSodiumLampNH, new[] { 0.78, 0.74, 0.7 } },
                { JiegMfLampType.MetalHalideLampML, new[] { 0.5, 0.47, 0.44 } },
                { JiegMfLampType.MetalHalideLampM, new[] { 0.65, 0.61, 0.58 } },
                { JiegMfLampType.CompactFluorescentLampFHT, new[] { 0.63, 0.59, 0.55 } }
            }
        },
        {
            JiegMfLuminaireType.SealedType, new Dictionary<JiegMfLampType, double[]> {
                { JiegMfLampType.IncandescentLampLW, new[] { 0.89, 0.84, 0.79 } },
                { JiegMfLampType.KryptonIncandescentLampLDS, new[] { 0.86, 0.81, 0.77 } },
                { JiegMfLampType.TungstenHalogenLampJD, new[] { 0.89, 0.84, 0.79 } },
                { JiegMfLampType.CompactSelfBallastedFluorescentLampEFA, new[] { 0.74, 0.7, 0.66 } },
                { JiegMfLampType.FluorescentLampFLR, new[] { 0.78, 0.74, 0.7 } },
                { JiegMfLampType.FluorescentLampFHF, new[] { 0.78, 0.73, 0.69} },
                { JiegMfLampType.MercuryFluorescentLampHF, new[] { 0.77, 0.73, 0.69 } },
                { JiegMfLampType.HighPressureSodiumLampNH, new[] { 0.83, 0.78, 0.74 } },
                { JiegMfLampType.MetalHalideLampML, new[] { 0.53, 0.5, 0.47 } },
                { JiegMfLampType.MetalHalideLampM, new[] { 0.69, 0.65, 0.61 } },
                { JiegMfLampType.CompactFluorescentLampFHT, new[] { 0.7, 0.66, 0.63 } }
            }
        }
    };

    /// <summary>
    /// Same lookup as the indoor GetMfForOther, but against the outdoor table. Example:
    /// NotSealedLikeStreetLighting, HighPressureSodiumLampNH and an environment with int value 0
    /// return 0.78, where the indoor table gives 0.74.
    /// </summary>
    public double GetMfForOther(JiegMfLuminaireType lumType, JiegMfLampType lampType, JiegMfEnvironment environment) {
        // Parameters checking
        if (!MfTableForOther.ContainsKey(lumType)) {
            // Every luminaire type listed in the table has a block, so this branch is reached only
            // by an enum value outside those four.
            throw new ArgumentException("JiegMfLuminaireType is not allowed!");
        }

        if (!MfTableForOther[lumType].ContainsKey(lampType)) {
            // Reached for either LED lamp type, since only the eleven conventional lamps are keys
            // under each luminaire type.
            throw new ArgumentException("JiegMfLampType is not allowed!");
        }

        // An out-of-range environment value throws IndexOutOfRangeException here rather than the
        // ArgumentException used for the other parameters.
        return MfTableForOther[lumType][lampType][(int)environment];
    }
}

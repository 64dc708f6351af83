/*
 * Adds to the inherited JiegMfCalculator lookups a second fixed table for lamp types outside the
 * LED lifetime scheme. It is keyed by luminaire type first and lamp type second, and each leaf
 * holds three values picked by the integer value of a JiegMfEnvironment. GetMfForOther checks both
 * keys before indexing and throws ArgumentException naming the first one missing. The table is
 * private and static, so all instances share it, and it is separate from the same-named table in
 * JiegMfCalculatorForOutdoor, whose values differ in some rows. A change meant for both must be
 * made in both.
 */
using Landeno.PhotometrySuite.Analytics.Abstractions;

namespace Landeno.PhotometrySuite.Analytics.JIEG.Maintenance;

/// <summary>
/// Inherits the LED lookups, the lamp-change intervals and the user-defined path unchanged; only
/// GetMfForOther is added.
/// </summary>
public class JiegMfCalculatorForIndoor : JiegMfCalculator, IJiegMfCalculatorForIndoor
{
    /// <summary>
    /// Each of the four luminaire types lists the same eleven lamp types. Within each luminaire
    /// type, FLUORESCENT_T5HE and FLUORESCENT_T5 carry identical rows. LED_M70_05 appears here as a
    /// luminaire type key, while in the base class table the same name is a lamp type.
    /// </summary>
    private static readonly Dictionary<JiegMfLuminaireType, Dictionary<JiegMfLampType, double[]>> MfTableForOther =
        new Dictionary<JiegMfLuminaireType, Dictionary<JiegMfLampType, double[]>>()
        {
            {
                JiegMfLuminaireType.LED_DUSTPROOF, new Dictionary<JiegMfLampType, double[]>()
                {
                    { JiegMfLampType.FLUORESCENT_T5HE, new double[] {0.91, 0.89, 0.84}},
                    { JiegMfLampType.FLUORESCENT_T5HO, new double[] {0.88, 0.86, 0.81}},
                    { JiegMfLampType.FLUORESCENT_T5, new double[] {0.91, 0.89, 0.84}},
                    { JiegMfLampType.HID_MH, new double[] {0.77, 0.74, 0.7}},
                    { JiegMfLampType.HID_MVMBF, new double[] {0.74, 0.7, 0.61}},
                    { JiegMfLampType.HID_MVMBFC, new double[] {0.73, 0.69, 0.61}},
                    { JiegMfLampType.HID_HPS, new double[] {0.8, 0.77, 0.73}},
                    { JiegMfLampType.HID_MVMBFW, new double[] {0.85, 0.83, 0.78}},
                    { JiegMfLampType.FLUORESCENT_T2, new double[] {0.55, 0.53, 0.5}},
                    { JiegMfLampType.FLUORESCENT_CCFL, new double[] {0.71, 0.69, 0.65}},
                    { JiegMfLampType.FLUORESCENT_T8, new double[] {0.72, 0.7, 0.66}}
                }
            },
            {
                JiegMfLuminaireType.LED_OPEN, new Dictionary<JiegMfLampType, double[]>()
                {
                    {JiegMfLampType.FLUORESCENT_T5HE, new double[] {0.84, 0.79, 0.7}},
                    {JiegMfLampType.FLUORESCENT_T5HO, new double[] {0.81, 0.77, 0.67}},
                    { JiegMfLampType.FLUORESCENT_T5, new double[] {0.84, 0.79, 0.7}},
                    { JiegMfLampType.HID_MH, new double[] {0.7, 0.66, 0.58}},
                    { JiegMfLampType.HID_MVMBF, new double[] {0.74, 0.7, 0.61}},
                    { JiegMfLampType.HID_MVMBFC, new double[] {0.73, 0.69, 0.61}},
                    { JiegMfLampType.HID_HPS, new double[] {0.73, 0.69, 0.61}},
                    { JiegMfLampType.HID_MVMBFW, new double[] {0.78, 0.74, 0.65}},
                    { JiegMfLampType.FLUORESCENT_T2, new double[] {0.5, 0.47, 0.42}},
                    { JiegMfLampType.FLUORESCENT_CCFL, new double[] {0.65, 0.61, 0.54}},
                    { JiegMfLampType.FLUORESCENT_T8, new double[] {0.66, 0.63, 0.55}}
                }
            },
            {
                JiegMfLuminaireType.LED_ENCLOSED, new Dictionary<JiegMfLampType, double[]>()
                {
                    {JiegMfLampType.FLUORESCENT_T5HE, new double[] {0.79, 0.74, 0.7}},
                    { JiegMfLampType.FLUORESCENT_T5HO, new double[] {0.77, 0.72, 0.67}},
                    { JiegMfLampType.FLUORESCENT_T5, new double[] {0.79, 0.74, 0.7}},
                    { JiegMfLampType.HID_MH, new double[] {0.66, 0.62, 0.58}},
                    { JiegMfLampType.HID_MVMBF, new double[] {0.7, 0.66, 0.61}},
                    { JiegMfLampType.HID_MVMBFC, new double[] {0.69, 0.65, 0.61}},
                    { JiegMfLampType.HID_HPS, new double[] {0.69, 0.65, 0.61}},
                    { JiegMfLampType.HID_MVMBFW, new double[] {0.74, 0.7, 0.65}},
                    { JiegMfLampType.FLUORESCENT_T2, new double[] {0.47, 0.44, 0.42}},
                    { JiegMfLampType.FLUORESCENT_CCFL, new double[] {0.61, 0.58, 0.54}},
                    { JiegMfLampType.FLUORESCENT_T8, new double[] {0.63, 0.59, 0.55}}
                }
            },
            {
                JiegMfLuminaireType.LED_M70_05, new Dictionary<JiegMfLampType, double[]>()
                {
                    {JiegMfLampType.FLUORESCENT_T5HE, new double[] {0.89, 0.84, 0.79}},
                    {JiegMfLampType.FLUORESCENT_T5HO, new double[] {0.86, 0.81, 0.77}},
                    {JiegMfLampType.FLUORESCENT_T5, new double[] {0.89, 0.84, 0.79}},
                    {JiegMfLampType.HID_MH, new double[] {0.74, 0.7, 0.66}},
                    {JiegMfLampType.HID_MVMBF, new double[] {0.78, 0.74, 0.7}},
                    { JiegMfLampType.HID_MVMBFC, new double[] {0.78, 0.73, 0.69}},
                    { JiegMfLampType.HID_HPS, new double[] {0.77, 0.73, 0.69}},
                    { JiegMfLampType.HID_MVMBFW, new double[] {0.83, 0.78, 0.74}},
                    { JiegMfLampType.FLUORESCENT_T2, new double[] {0.53, 0.5, 0.47}},
                    { JiegMfLampType.FLUORESCENT_CCFL, new double[] {0.69, 0.65, 0.61}},
                    { JiegMfLampType.FLUORESCENT_T8, new double[] {0.7, 0.66, 0.63}}
                }
            },
        };

    /// <summary>
    /// Returns MfTableForOther[lumType][lampType][(int)environment]. Example: LED_OPEN, HID_MH and
    /// an environment with integer value 2 give 0.58. LED lamp types such as LED_ML70_40 have no
    /// row here and fail the lamp-type check; their values come from GetMfForLed.
    /// </summary>
    public double GetMfForOther(JiegMfLuminaireType lumType, JiegMfLampType lampType, JiegMfEnvironment environment)
    {
        // The luminaire type is checked first, so the nested indexers below cannot throw
        // KeyNotFoundException. A bad luminaire type is reported even when the lamp type is also
        // bad.
        if (!MfTableForOther.ContainsKey(lumType))
            throw new ArgumentException("JiegMfLuminaireType is not allowed!");
        if (!MfTableForOther[lumType].ContainsKey(lampType))
            throw new ArgumentException("JiegMfLampType is not allowed!");
        // The environment index is not range-checked. An integer value outside 0 to 2 raises
        // IndexOutOfRangeException.
        return MfTableForOther[lumType][lampType][(int)environment];
    }
}

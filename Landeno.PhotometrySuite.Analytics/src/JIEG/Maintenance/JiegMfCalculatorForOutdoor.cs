/*
 * Gives the outdoor variant of the JiegMfCalculator lookups: a fixed table for lamp types outside
 * the LED lifetime scheme. It is keyed by luminaire type, then lamp type, and each leaf holds
 * three values chosen by the integer value of a JiegMfEnvironment. GetMfForOther validates both
 * keys in that order, throws ArgumentException for the first one missing, and then indexes the
 * leaf directly. The LED table, the lamp-change intervals and the user-defined path come from the
 * base class unchanged.
 */
using Landeno.PhotometrySuite.Analytics.Abstractions;

namespace Landeno.PhotometrySuite.Analytics.JIEG.Maintenance;

public class JiegMfCalculatorForOutdoor : JiegMfCalculator, IJiegMfCalculatorForOutdoor
{
    /// <summary>
    /// Protected rather than private, so subclasses can read it, and static, so there is one table
    /// shared by all instances. Its layout matches the indoor table, with eleven lamp types under
    /// each of four luminaire types. The values differ in the LED_DUSTPROOF rows for HID_MVMBF and
    /// HID_MVMBFC, and in the LED_ENCLOSED rows for HID_HPS, HID_MVMBFW, FLUORESCENT_T2 and
    /// FLUORESCENT_CCFL. The LED_OPEN and LED_M70_05 groups match the indoor table entry for entry.
    /// </summary>
    protected static readonly Dictionary<JiegMfLuminaireType, Dictionary<JiegMfLampType, double[]>>
        MfTableForOther = new()
        {
            {
                JiegMfLuminaireType.LED_DUSTPROOF,
                new Dictionary<JiegMfLampType, double[]>()
                {
                    { JiegMfLampType.FLUORESCENT_T5HE, new double[] {0.91, 0.89, 0.84}},
                    { JiegMfLampType.FLUORESCENT_T5HO, new double[] {0.88, 0.86, 0.81}},
                    { JiegMfLampType.FLUORESCENT_T5, new double[] {0.91, 0.89, 0.84}},
                    { JiegMfLampType.HID_MH, new double[] {0.77, 0.74, 0.7}},
                    { JiegMfLampType.HID_MVMBF, new double[] {0.81, 0.78, 0.74}},
                    { JiegMfLampType.HID_MVMBFC, new double[] {0.8, 0.78, 0.73}},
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
                    { JiegMfLampType.HID_HPS, new double[] {0.73, 0.69, 0.65}},
                    { JiegMfLampType.HID_MVMBFW, new double[] {0.78, 0.74, 0.7}},
                    { JiegMfLampType.FLUORESCENT_T2, new double[] {0.5, 0.47, 0.44}},
                    { JiegMfLampType.FLUORESCENT_CCFL, new double[] {0.65, 0.61, 0.58}},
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
    /// Example: LED_ENCLOSED, HID_HPS and an environment with integer value 0 give 0.73 here, while
    /// the indoor calculator gives 0.69 for the same inputs. Which value a caller gets therefore
    /// depends on which of the two calculator classes it uses.
    /// </summary>
    public double GetMfForOther(JiegMfLuminaireType lumType, JiegMfLampType lampType, JiegMfEnvironment environment)
    {
        // Checks run from the outermost key inward, so the nested indexers cannot throw
        // KeyNotFoundException. Lamp types from the LED table, such as LED_ML70_60, fail the
        // second check.
        if (!MfTableForOther.ContainsKey(lumType))
            throw new ArgumentException("JiegMfLuminaireType is not allowed!");
        if (!MfTableForOther[lumType].ContainsKey(lampType))
            throw new ArgumentException("JiegMfLampType is not allowed!");
        // (int)environment is used as the array index without a check; only 0, 1 and 2 are in
        // range.
        return MfTableForOther[lumType][lampType][(int)environment];
    }
}

/*
 * Describes a span of efficiency classes compared by enum value, so App is lowest; Min A with Max
 * C is valid, while Min C with Max A, or an Unknown end, is not.
 */
namespace Landeno.EecLabelGenerator.Contract
{
    public class EnergyEfficiencyClassRange
    {
        public EnergyEfficiencyClass Min { get; set; }
        public EnergyEfficiencyClass Max { get; set; }

        public bool IsValid()
        {
            return !IsEmpty() && (Min <= Max);
        }

        public bool IsEmpty()
        {
            return Min == EnergyEfficiencyClass.Unknown || Max == EnergyEfficiencyClass.Unknown;
        }
    }
}

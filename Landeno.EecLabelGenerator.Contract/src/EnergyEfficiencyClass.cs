/*
 * Lists the efficiency classes; Unknown is zero and Unset is another name for it.
 */
namespace Landeno.EecLabelGenerator.Contract
{
    public enum EnergyEfficiencyClass
    {
        Unknown,
        App,
        Ap,
        A,
        B,
        C,
        D,
        E,
        Unset = Unknown
    }
}

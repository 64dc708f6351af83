using Landeno.PhotometrySuite.Charts.Abstractions.Enums;

namespace Landeno.PhotometrySuite.Charts.Abstractions.Settings;

public class CartesianLdcSettings : LdcSettings
{
    public CartesianStepSize CartesianStepSize { get; set; } = CartesianStepSize.Automatic;

    /// <summary>
    /// The angle at both ends of the gamma axis when CartesianStepSize is UserDefined.
    /// </summary>
    public double MaximumAngle { get; set; } = 90;
}

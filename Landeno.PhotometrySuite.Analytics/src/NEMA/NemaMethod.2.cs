/*
 * Classifies an outdoor luminaire into a NEMA beam type from its absolute field angle, measured in
 * the C-plane that holds the maximum intensity of the first light-emitting object. The method
 * returns false when the data is null or no field angle is found, and otherwise true, with the
 * type picked from fixed angle bands.
 */
using Landeno.PhotometrySuite.Analytics.Public;
using System.Linq;
using Landeno.PhotometrySuite.Core.DataInterface;
using Landeno.PhotometrySuite.Core.Public;

namespace Landeno.PhotometrySuite.Analytics.NEMA;

/// <inheritdoc cref="INemaMethod"/>
internal class NemaMethod : INemaMethod
{
    /// <inheritdoc cref="INemaMethod.TryGetOutdoorNEMAClassification"/>
    public bool TryGetOutdoorNEMAClassification(
        IPhotometryData data,
        out OutdoorLuminaireClassificationNEMA classification)
    {
        // The out value is set first, so every false return leaves it Undefined.
        classification = OutdoorLuminaireClassificationNEMA.Undefined;

        if (data is null)
        {
            return false;
        }

        // First() throws on an empty Leos sequence, and the cast throws if the distribution is not
        // a calculator.
        var ldc = (ILightDistributionCalculator)data.ReadModel.Leos.First().Photometry.LightDistribution;

        // Only the C angle of the maximum is kept, and it selects the plane the field angle is
        // read from.
        var cgMax = ldc.GetCgOfMaxIntensity().C;
        var foundFieldAngle = ldc.TryGetFieldAngleForCPlane(cgMax, out var fieldAngle, LdcType.Absolute);
        if (!foundFieldAngle)
        {
            return false;
        }

        // The bands do not overlap and their upper bounds are inclusive, so at most one assignment
        // runs: 29 gives BeamType2 and 29.5 gives BeamType3.
        if (fieldAngle >= 10 && fieldAngle <= 18)
        {
            classification = OutdoorLuminaireClassificationNEMA.BeamType1;
        }

        if (fieldAngle > 18 && fieldAngle <= 29)
        {
            classification = OutdoorLuminaireClassificationNEMA.BeamType2;
        }

        if (fieldAngle > 29 && fieldAngle <= 46)
        {
            classification = OutdoorLuminaireClassificationNEMA.BeamType3;
        }

        if (fieldAngle > 46 && fieldAngle <= 70)
        {
            classification = OutdoorLuminaireClassificationNEMA.BeamType4;
        }

        if (fieldAngle > 70 && fieldAngle <= 100)
        {
            classification = OutdoorLuminaireClassificationNEMA.BeamType5;
        }

        if (fieldAngle > 100 && fieldAngle <= 130)
        {
            classification = OutdoorLuminaireClassificationNEMA.BeamType6;
        }

        if (fieldAngle > 130)
        {
            classification = OutdoorLuminaireClassificationNEMA.BeamType7;
        }

        return true;
    }
}

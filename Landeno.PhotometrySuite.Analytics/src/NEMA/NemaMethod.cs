/*
 * Classifies an outdoor luminaire into a NEMA type from one field angle: the field angle in the C
 * plane of the first luminaire's peak intensity is sorted into degree bands.
 */
using System.Linq;
using Landeno.PhotometrySuite.Analytics.Abstractions;
using Landeno.PhotometrySuite.Core.Enums;
using Landeno.PhotometrySuite.Core.Interfaces;

namespace Landeno.PhotometrySuite.Analytics.NEMA;

public class NemaMethod : INemaMethod
{
    public bool TryGetOutdoorNEMAClassification(IPhotometryData data, out OutdoorLuminaireClassificationNEMA classification)
    {
        classification = default;
        if (data == null)
        {
            return false;
        }

        // Only the first luminaire in the read model is classified, and First throws if there is
        // none.
        var li  = data.ReadModel.Leos.First();
        var dcl = (ILightDistributionCalculator)li.Photometry.LightDistribution;
        // Only the C part of the peak-intensity direction is kept, because it picks the plane the
        // field angle is measured in.
        var cg  = dcl.GetCgOfMaxIntensity().C;
        if (!dcl.TryGetFieldAngleForCPlane(cg, out var num1))
        {
            return false;
        }

        // The bands do not overlap, so at most one branch assigns; for example, a field angle of
        // 35 falls only in the 29 to 46 band and gives Type3.
        if (num1 is >= 10D and <= 18D)
        {
            classification = OutdoorLuminaireClassificationNEMA.Type1;
        }

        if (num1 is > 18D and <= 29D)
        {
            classification = OutdoorLuminaireClassificationNEMA.Type2;
        }

        if (num1 is > 29D and <= 46D)
        {
            classification = OutdoorLuminaireClassificationNEMA.Type3;
        }

        if (num1 is > 46D and <= 70D)
        {
            classification = OutdoorLuminaireClassificationNEMA.Type4;
        }

        if (num1 is > 70D and <= 100D)
        {
            classification = OutdoorLuminaireClassificationNEMA.Type5;
        }

        if (num1 is > 100D and <= 130D)
        {
            classification = OutdoorLuminaireClassificationNEMA.Type6;
        }

        if (num1 > 130D)
        {
            classification = OutdoorLuminaireClassificationNEMA.Type7;
        }

        return true;
    }
}

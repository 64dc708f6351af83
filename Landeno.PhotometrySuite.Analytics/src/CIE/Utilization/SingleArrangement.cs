/*
 * Places a single luminaire at the arrangement origin: the constructor sets LuminaireCount to 1,
 * and CalculatePositions rebuilds the position list with that one entry.
 */
using Landeno.PhotometrySuite.Core.Calculation;
using Landeno.PhotometrySuite.Core.MathFunctions;

namespace Landeno.PhotometrySuite.Analytics.CIE.Utilization;

internal class SingleArrangement : Arrangement
{
    public SingleArrangement(
        Point3D origin,
        double luminaireLength,
        double luminaireWidth,
        double luminaireHeight,
        double suspension) : base(origin,
        luminaireLength,
        luminaireWidth,
        luminaireHeight,
        suspension,
        50000)
    {
        LuminaireCount = 1;
    }

    public override int CalculatePositions(int countOfLuminaires, bool isArrangementGiven)
    {
        // The count returned by the base call is discarded, so whatever count is requested,
        // exactly one position with index 1 is produced.
        base.CalculatePositions(countOfLuminaires, isArrangementGiven);

        LuminairePositions.Clear();
        LuminairePositions.Add(new ProductPosition(Origin, 1, LuminaireLength, LuminaireWidth, LuminaireHeight));

        return 1;
    }
}

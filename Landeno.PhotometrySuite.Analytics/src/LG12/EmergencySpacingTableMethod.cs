/*
 * Works out emergency-lighting spacing distances between luminaires from photometric data. It
 * moves two virtual luminaires apart step by step and tests the floor illuminance between them
 * against the minimum, diversity and escape-route half-width limits in InputParams. Each public
 * calculation first sets the shared _isEscapeRoute flag and calls CheckLeosForSubdividing. That
 * order matters, because the distance checks read the flag and the subdivision counts that these
 * steps store. A separate anti-panic variant places four luminaires at the corners of a rectangle
 * and computes an illuminance grid for each. It then resizes the rectangle by bisection until the
 * largest spacing that still meets the minimum is bracketed to 0.1.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Landeno.PhotometrySuite.Analytics.Abstractions;
using Landeno.PhotometrySuite.Core.Enums;
using Landeno.PhotometrySuite.Core.Interfaces;
using Landeno.PhotometrySuite.Core.MathFunctions;
using Landeno.PhotometrySuite.Core.Models;

namespace Landeno.PhotometrySuite.Analytics.LG12;

public class EmergencySpacingTableMethod : IEmergencySpacingTableMethod
{
    /// <summary>
    /// Set by each public entry point and read by CheckDistance: when true, a second pass also
    /// tests EMinHalfWidth off the centre line.
    /// </summary>
    private bool _isEscapeRoute;
    /// <summary>
    /// Every registered photometry set contributes to each illuminance point;
    /// CheckLeosForSubdividing rewrites the subdivision fields of each entry before every
    /// calculation.
    /// </summary>
    private readonly List<PhotometryDataInfo> _photometryDataInfos = [];

    public EmergencySpacingTableMethod(SpacingTableInputParams inputParams)
    {
        _isEscapeRoute = false;
        // Starts with no photometry; until data is added, every computed illuminance is 0.
        InputParams = inputParams;
    }

    public EmergencySpacingTableMethod(SpacingTableInputParams inputParams, IPhotometryData photometryData)
        : this(inputParams)
    {
        AddPhotometryData(photometryData);
    }

    public EmergencySpacingTableMethod(SpacingTableInputParams inputParams, IList<IPhotometryData> photometryDataList)
        :this(inputParams) 
    { 
        AddPhotometryData(photometryDataList);
    }

    /// <summary>
    /// Supplies the thresholds EMinCenterLine, MaxDiversity, EMinHalfWidth and EscapeRouteWidth
    /// used by all distance checks.
    /// </summary>
    public SpacingTableInputParams InputParams { get; }
    public void AddPhotometryData(IPhotometryData photometryData)
    {
        // A null argument is ignored rather than stored.
        if (photometryData is not null)
        {
            _photometryDataInfos.Add(new PhotometryDataInfo(photometryData));
        }
    }

    public void AddPhotometryData(IList<IPhotometryData> photometryDataList)
    {
        // Each element is wrapped and appended in list order; the list itself is enumerated, so it
        // must not be null.
        foreach (var photometryData in photometryDataList)
        {
            _photometryDataInfos.Add(new PhotometryDataInfo(photometryData));
        }
    }

    public SpacingTableEntry CalculateEntry(double lightPointHeight)
    {
        SpacingTableEntry entry = new();
        // Escape-route mode: CheckDistance will also apply the half-width test.
        _isEscapeRoute = true;
        CheckLeosForSubdividing(lightPointHeight);

        entry.DistanceAxialAxial = CalculateDistance(lightPointHeight, 90, 270);
        // A C angle of -1 switches off the second luminaire (GetIlluminance returns 0 for negative
        // angles), so this is the reach of one luminaire towards a wall.
        entry.DistanceAxialWall = CalculateDistance(lightPointHeight, 90, -1);
        entry.DistanceTransverseAxial = CalculateDistance(lightPointHeight, 0, 270);
        entry.DistanceTransverseTransverse = CalculateDistance(lightPointHeight, 0, 180);
        entry.DistanceWallTransverse = CalculateDistance(lightPointHeight, 0, -1);

        return entry;
    }

    /// <summary>
    /// Gives the wall distance and the luminaire spacing for one luminaire orientation. Example:
    /// cAngleInDeg 30 yields tmpCAngle 210, so the pair is checked at 30/210, and the wall reach is
    /// checked at 210 with no second luminaire.
    /// </summary>
    public SpacingEscapeRoute CalculateDistance(double lightPointHeight, double cAngleInDeg)
    {
        _isEscapeRoute = true;
        SpacingEscapeRoute spacingEscapeRoute = new();
        CheckLeosForSubdividing(lightPointHeight);

        double tmpCAngle = NormalizeAngle(cAngleInDeg + 180);
        spacingEscapeRoute.DistanceWallToLuminaire = CalculateDistance(lightPointHeight, tmpCAngle, -1);
        spacingEscapeRoute.DistanceLuminaireToLuminaire = CalculateDistance(lightPointHeight, cAngleInDeg, tmpCAngle);

        return spacingEscapeRoute;
    }

    public SpacingAntiPanic CalculateAntiPanicDistances(double lightPointHeight, double cAngleInDeg)
    {
        // Anti-panic mode: only the centre-line minimum and diversity are tested, not the
        // half-width.
        _isEscapeRoute = false;
        SpacingAntiPanic spacingAntiPanic = new();
        CheckLeosForSubdividing(lightPointHeight);

        //Führen der Antipanikabstände
        double distAxA, distAxTr, distTrTr;
        double distWTr, distWB, distBL;
        double distSAx, distBAxTr;

        // Three single-luminaire reaches follow, at +135, +180 and +90 degrees from cAngleInDeg.
        double tmpCAngle = NormalizeAngle(cAngleInDeg + 135);
        distSAx = CalculateDistance(lightPointHeight, tmpCAngle, -1);

        tmpCAngle = NormalizeAngle(cAngleInDeg + 180);
        distWB = CalculateDistance(lightPointHeight, tmpCAngle, -1);

        tmpCAngle = NormalizeAngle(cAngleInDeg + 90);
        distWTr = CalculateDistance(lightPointHeight, tmpCAngle, -1);

        // 0.785398 rad is about 45 degrees, so the diagonal reach is projected onto one axis with
        // a factor of about 0.7071; e.g. distSAx 5 gives distBL about 3.54.
        distBL = Math.Sin(0.785398) * distSAx;
        // When the projected diagonal reach is shorter than the straight reach, it limits both
        // border distances; otherwise each border keeps its own straight reach.
        if (distBL < distWB)
        {
            spacingAntiPanic.DistanceBorderTransverse = distBL;
            spacingAntiPanic.DistanceBorderAxial = distBL;
        }
        else
        {
            spacingAntiPanic.DistanceBorderTransverse = distWB;
            spacingAntiPanic.DistanceBorderAxial = distWTr;
        }

        tmpCAngle = NormalizeAngle(cAngleInDeg + 180);
        distTrTr = CalculateDistance(lightPointHeight, cAngleInDeg, tmpCAngle);

        tmpCAngle = NormalizeAngle(cAngleInDeg + 45);
        double tmpCAngle2 = NormalizeAngle(cAngleInDeg + 135);
        // A pair at +45/+135 is checked; its projected spacing competes with the straight
        // transverse spacing, and the smaller one wins.
        distBAxTr = CalculateDistance(lightPointHeight, tmpCAngle, tmpCAngle2);

        // distSAx is reused here as a scratch variable for the projected diagonal spacing.
        distSAx = Math.Sin(0.785398) * distBAxTr;
        spacingAntiPanic.DistanceTransverseTransverse = (distSAx < distTrTr) ? distSAx : distTrTr;

        tmpCAngle = NormalizeAngle(cAngleInDeg + 90);
        tmpCAngle2 = NormalizeAngle(cAngleInDeg + 270);
        distAxTr = CalculateDistance(lightPointHeight, tmpCAngle, tmpCAngle2);

        tmpCAngle = NormalizeAngle(cAngleInDeg + 225);
        tmpCAngle2 = NormalizeAngle(cAngleInDeg + 135);
        // This pair has a right-minus-left angle of -90, which is not over 180, so CheckDistance
        // samples only half the span for it.
        distAxA = CalculateDistance(lightPointHeight, tmpCAngle, tmpCAngle2);

        distSAx = Math.Sin(0.785398) * distAxA;
        spacingAntiPanic.DistanceAxialAxial = (distSAx < distAxTr) ? distSAx : distAxTr;

        return spacingAntiPanic;
    }

    /// <summary>
    /// Takes the border distances from CalculateAntiPanicDistances at C angle 0, then replaces the
    /// axial and transverse spacings with values from a four-luminaire grid search.
    /// </summary>
    public SpacingAntiPanic CalculateAntiPanicDistancesAlternativeLuminaireLuminaireDistances(double lightPointHeight)
    {
        var spacingAntiPanic = CalculateAntiPanicDistances(lightPointHeight, 0d);
        
        var forceFinish = false;
        var subsSet = true;
        var anzBreiteMin = 50d;
        var anzLaengeMin = 50d;
        var countX = 500;
        var countY = 500;
        double[] valuesOfTooHighCalculationSpace = null;
        double[] valuesOfTooLowCalculationSpace = null;
        // Only the first photometry set is used here, and First() throws InvalidOperationException
        // when none has been added.
        var photometryData = _photometryDataInfos.First().PhotometryData;
        var lightDistribution = photometryData.Calculations;
        var intensityFactor = lightDistribution.GetIntensityFactor();

        // The first pass sizes the rectangle from the starting 50 x 50 field; later passes bisect
        // until SuccessiveApproximation reports both sides bracketed.
        while (!forceFinish)
        {
            // Coordinate systems and grids are rebuilt each pass from the current point counts and
            // lengths.
            var coordinateSystems = SetupCoordinateSystems(countX, countY, anzBreiteMin, anzLaengeMin, lightPointHeight);
            var calculationGrids = SetupCalculationGrids(countX, countY, anzBreiteMin, anzLaengeMin);

            // Ermitteln der Beleuchtungsstarke im Erster Quadrant
            CreateIlluminanceGrid(calculationGrids[0], coordinateSystems[0], lightDistribution, intensityFactor);
            // Each delegate fills only the Values of its own grid; the four results are summed
            // point by point afterwards.
            Parallel.Invoke(
            () => CreateIlluminanceGrid(calculationGrids[0], coordinateSystems[0], lightDistribution, intensityFactor),
            () => CreateIlluminanceGrid(calculationGrids[1], coordinateSystems[1], lightDistribution, intensityFactor),
            () => CreateIlluminanceGrid(calculationGrids[2], coordinateSystems[2], lightDistribution, intensityFactor),
            () => CreateIlluminanceGrid(calculationGrids[3], coordinateSystems[3], lightDistribution, intensityFactor));

            // Testen ob das Rechteck groß genug ist
            if (subsSet)
            {
                // Sets the lengths only; the counts stay at 500 for the next pass, because they
                // are recomputed only in the else branch.
                CalculationBoundryIsWithinThreshold(calculationGrids, countX, countY, ref anzBreiteMin, ref anzLaengeMin);
                subsSet = false;
            }
            else
            {
                var isAllValuesAboveThreshold = IsEachValueAboveThreshold(calculationGrids);
                forceFinish = SuccessiveApproximation(isAllValuesAboveThreshold, ref valuesOfTooHighCalculationSpace,
                    ref valuesOfTooLowCalculationSpace, ref anzBreiteMin, ref anzLaengeMin);

                // Next grid density is ten points per unit of length, computed from the new
                // lengths through ToInt.
                countX = anzBreiteMin.ToInt() * 10;
                countY = anzLaengeMin.ToInt() * 10;
            }
        }

        // The loop only ends once a passing size has been recorded, so
        // valuesOfTooLowCalculationSpace is set here. Example: [12.0, 8.0] gives a correction of
        // 0.24, axial = 7.76 rounded to 7.8, and transverse = 11.76 rounded to 11.8.
        double correction = (valuesOfTooLowCalculationSpace[0] > valuesOfTooLowCalculationSpace[1])
            ? valuesOfTooLowCalculationSpace[0] * 0.02
            : valuesOfTooLowCalculationSpace[1] * 0.02;
        
        var spacingResult = Math.Round(valuesOfTooLowCalculationSpace[1] - correction, 1, MidpointRounding.AwayFromZero);
        spacingAntiPanic.DistanceAxialAxial = spacingResult;
        spacingResult = Math.Round(valuesOfTooLowCalculationSpace[0] - correction, 1, MidpointRounding.AwayFromZero);
        spacingAntiPanic.DistanceTransverseTransverse = spacingResult;

        return spacingAntiPanic;
    }

    /// <summary>
    /// Places one luminaire near each corner of an xLength by yLength field at lightPointHeight.
    /// All four share the same axes, looking down the -Z direction.
    /// </summary>
    internal CoordSys3D[] SetupCoordinateSystems(int xCount, int yCount, double xLength, double yLength,
        double lightPointHeight)
    {
        // These are grid points per unit of length; e.g. 500 points over 50 gives 10, so 2 /
        // stepWidth is an inset of 0.2.
        var stepWidth = xCount / xLength;
        var stepHeight = yCount / yLength;

        var rowVector = new Vector3D(-90, 1, 0.0);
        Vector3D viewDirection = new Vector3D(0, 0, -1);

        Vector3D position1 = Vector3D.Zero;
        position1.X = 2 / stepWidth;
        position1.Y = 2 / stepHeight;
        position1.Z = lightPointHeight;

        Vector3D position2 = Vector3D.Zero;
        position2.X = xLength - 2 / stepWidth;
        position2.Y = 2 / stepHeight;
        position2.Z = lightPointHeight;

        Vector3D position3 = Vector3D.Zero;
        position3.X = 2 / stepWidth;
        // The far edge in y is inset by one grid step, while the near edge and both x edges are
        // inset by two.
        position3.Y = yLength - 1 / stepHeight;
        position3.Z = lightPointHeight;

        Vector3D position4 = Vector3D.Zero;
        position4.X = xLength - 2 / stepWidth;
        position4.Y = yLength - 1 / stepHeight;
        position4.Z = lightPointHeight;

        // The third axis comes from the Vector3D % operator applied to rowVector and
        // viewDirection.
        var coordSys1 = new CoordSys3D(position1, rowVector, (rowVector % viewDirection), viewDirection);
        var coordSys2 = new CoordSys3D(position2, rowVector, (rowVector % viewDirection), viewDirection);
        var coordSys3 = new CoordSys3D(position3, rowVector, (rowVector % viewDirection), viewDirection);
        var coordSys4 = new CoordSys3D(position4, rowVector, (rowVector % viewDirection), viewDirection);

        return [coordSys1, coordSys2, coordSys3, coordSys4];
    }

    /// <summary>
    /// Four grids with the same size and point count, one per corner luminaire; grids 2 to 4 are
    /// DeepCopy results of grid 1.
    /// </summary>
    internal CalculationGrid[] SetupCalculationGrids(int xCount, int yCount, double xLength, double yLength)
    {
        var grid1 = new CalculationGrid(xLength, yLength, xCount, yCount);
        var grid2 = grid1.DeepCopy();
        var grid3 = grid1.DeepCopy();
        var grid4 = grid1.DeepCopy();

        return [grid1, grid2, grid3, grid4];
    }

    /// <summary>
    /// Sums the four grids point by point and returns false at the first total below
    /// EMinCenterLine. Every grid must hold at least as many values as grid 0, and an empty grid
    /// yields true.
    /// </summary>
    internal bool IsEachValueAboveThreshold(CalculationGrid[] calculationGrids)
    {
        for (int i = 0; i < calculationGrids[0].Values.Length; i++)
        {
            var currentValue = calculationGrids[0].Values[i] + calculationGrids[1].Values[i] +
                               calculationGrids[2].Values[i] + calculationGrids[3].Values[i];

            if (currentValue < InputParams.EMinCenterLine)
            {
                return false;
            }
        }

        return true;
    }

    /// <summary>
    /// Turns the first grid pass into a starting rectangle. It counts the passing summed values in
    /// the first row (the first xCount entries) and in the first column (every xCount-th entry).
    /// Each count becomes a length: count times spacing, rounded to 0.1 and doubled. Example: 60
    /// passing points with DistanceInX 0.1 give 6.0, so the new xLength is 12.0.
    /// </summary>
    internal void CalculationBoundryIsWithinThreshold(CalculationGrid[] calculationGrids, int xCount, int yCount, ref double xLength, ref double yLength)
    {
        List<double> gesamtFeld = new List<double>();
        double dDeltaX = calculationGrids.First().DistanceInX;
        double dDeltaY = calculationGrids.First().DistanceInY;
        List<double> FeldXRichtung = new List<double>();
        List<double> FeldYRichtung = new List<double>();
        for (int idx = 0; idx < calculationGrids[0].Values.Length; idx++)
        {
            var fBedingung = calculationGrids[0].Values[idx]
                             + calculationGrids[1].Values[idx]
                             + calculationGrids[2].Values[idx]
                             + calculationGrids[3].Values[idx];
            gesamtFeld.Add(fBedingung);
        }

        for (int idx = 0; idx < xCount; idx++)
        {
            if (gesamtFeld[idx] >= InputParams.EMinCenterLine)
            {
                FeldXRichtung.Add(gesamtFeld[idx]);
            }
        }

        for (int idx = 0; idx < gesamtFeld.Count; idx += xCount)
        {
            if (gesamtFeld[idx] >= InputParams.EMinCenterLine)
            {
                FeldYRichtung.Add(gesamtFeld[idx]);
            }
        }

        xLength = Math.Round(FeldXRichtung.Count * dDeltaX, 1, MidpointRounding.AwayFromZero) * 2;
        yLength = Math.Round(FeldYRichtung.Count * dDeltaY, 1, MidpointRounding.AwayFromZero) * 2;
    }

    /// <summary>
    /// Bisection on the rectangle size. A failing size becomes aboveTarget and a passing size
    /// becomes belowTarget, and the next size is the midpoint between them, rounded to 0.1.
    /// Example: above [20, 10] and below [10, 6] give a next size of 15 x 8. Returns true only once
    /// both gaps, rounded to 0.1, are at most 0.1.
    /// </summary>
    internal bool SuccessiveApproximation(bool allValuesAboveThreshold, ref double[] aboveTarget, ref double[] belowTarget, ref double xLength, ref double yLength)
    {
        if (!allValuesAboveThreshold)
        {
            aboveTarget = [xLength, yLength];
            if (belowTarget == null)
            {
                // No passing size has been seen yet, so the field is halved.
                xLength = xLength / 2;
                yLength = yLength / 2;
            }
            else
            {
                xLength = Math.Round(aboveTarget[0] - (aboveTarget[0] - belowTarget[0]) / 2.0, 1, MidpointRounding.AwayFromZero);
                yLength = Math.Round(aboveTarget[1] - (aboveTarget[1] - belowTarget[1]) / 2.0, 1, MidpointRounding.AwayFromZero);
            }
        }
        else
        {
            belowTarget = [xLength, yLength];
            if (aboveTarget == null)
            {
                // The first pass that succeeds doubles the bound but leaves the lengths unchanged.
                // The next pass therefore recomputes the same size, passes again and moves to the
                // midpoint; e.g. 10 passes, above becomes 20, and the next size is 15.
                aboveTarget = [2.0 * xLength, 2.0 * yLength];
            }
            else
            {
                xLength = Math.Round(aboveTarget[0] - (aboveTarget[0] - xLength) / 2.0, 1, MidpointRounding.AwayFromZero);
                yLength = Math.Round(aboveTarget[1] - (aboveTarget[1] - yLength) / 2.0, 1, MidpointRounding.AwayFromZero);
            }
        }

        if (belowTarget == null)
        {
            return false;
        }

        double deltaX = Math.Round(aboveTarget[0] - belowTarget[0], 1);
        double deltaY = Math.Round(aboveTarget[1] - belowTarget[1], 1);
        if ((deltaX <= 0.1) && (deltaY <= 0.1))
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// Incremental search: step 1, advance while CheckDistance passes, and on a failure go back and
    /// divide the step by 10. The loop ends only after failures at steps 1, 0.1 and 0.01, so the
    /// result is the last passing multiple of 0.01. Example: passes up to 4 and fails at 5, then
    /// 4.3 passes and 4.4 fails, then 4.31 passes and 4.32 fails, giving 4.31. If even 0.01 fails,
    /// the result is 0.
    /// </summary>
    private double CalculateDistance(double lightPointHeight, double cAngleLeoLeftInDeg, double cAngleLeoRightInDeg)
    {
        var dist = new Distance(1);
        while (dist.Continue())
        {
            if (!CheckDistance(lightPointHeight, dist.CurrentDistance, cAngleLeoLeftInDeg, cAngleLeoRightInDeg))
            {
                dist.DecStep();
            }
        }
        return dist.CurrentDistance;
    }

    private bool CheckDistance(double lightPointHeight, double distanceBetweenLeos, double cAngleLeoLeftInDeg, double cAngleLeoRightInDeg)
    {
        // Diversity is tracked anew for each candidate distance.
        var div = new Diversity(InputParams.MaxDiversity);

        uint iStepInLengthLus = 10;
        double dBias = 2.0;
        // When one luminaire is off (negative angle) or the angles differ by more than 180, the
        // full span is sampled in 20 steps. Otherwise, 10 steps cover the span up to the midpoint.
        // Example: distance 4 samples x from 0 to 2 in steps of 0.2 for a symmetric pair, and from
        // 0 to 4 when a luminaire is off.
        if (((cAngleLeoRightInDeg - cAngleLeoLeftInDeg) > 180.0) || (cAngleLeoLeftInDeg < 0.0) || (cAngleLeoRightInDeg < 0.0))
        {
            iStepInLengthLus = 20;
            dBias = 1.0;
        }

        // calculate the minimum illuminance between the two luminaires..
        for (uint i = 0; i <= iStepInLengthLus; i++)
        {
            var calcPointPosX = distanceBetweenLeos * i / (iStepInLengthLus * dBias);

            var illuminance = GetIlluminance(lightPointHeight,
                                            distanceBetweenLeos,
                                            calcPointPosX, 0.0,
                                            cAngleLeoLeftInDeg,
                                            cAngleLeoRightInDeg);
            // test min center line
            if (illuminance < InputParams.EMinCenterLine)
            {
                return false;
            }

            // test diversity
            if (!div.UpdateAndTest(illuminance))
            {
                return false;
            }
        }

        // escape route?
        if (!_isEscapeRoute)
        {
            return true;
        }

        // test min half width?
        for (uint i = 0; i <= iStepInLengthLus; i++)
        {
            // Same sample positions, but a quarter of EscapeRouteWidth away from the centre line.
            var calcPointPosX = distanceBetweenLeos * i / (iStepInLengthLus * dBias);
            var illuminance = GetIlluminance(lightPointHeight,
                                             distanceBetweenLeos,
                                             calcPointPosX, InputParams.EscapeRouteWidth / 4.0,
                                             cAngleLeoLeftInDeg,
                                             cAngleLeoRightInDeg);

            // test min half width threshold
            if (illuminance < InputParams.EMinHalfWidth)
            {
                return false;
            }
        }

        return true;
    }

    /// <summary>
    /// Decides for each photometry set how many extra point sources stand in for a long luminaire.
    /// The longer of Leo.Length and Leo.Width is used; a tie counts as Length. Example: 1500 mm at
    /// height 2.5 gives 1.5 m against a limit of 0.5, so floor(3) = 3 subdivisions, i.e. 4 sources.
    /// A zero or negative height leaves the count at 0.
    /// </summary>
    private void CheckLeosForSubdividing(double lightPointHeight)
    {
        for (var i = 0; i < _photometryDataInfos.Count; i++)
        {
            var photometryDataInfo = _photometryDataInfos[i];
            var maxDimension = Math.Max(photometryDataInfo.Leo.Length, photometryDataInfo.Leo.Width);
            photometryDataInfo.IdxMaxDimension = maxDimension.Equals(photometryDataInfo.Leo.Length)
                ? PhotometryDataInfo.Dimension.Length
                : PhotometryDataInfo.Dimension.Width;
            // Leo dimensions are in millimetres, while heights are in metres.
            maxDimension = maxDimension / 1000;

            var subDivSize = lightPointHeight * 0.2;
            if (maxDimension > subDivSize && subDivSize > 0)
            {
                photometryDataInfo.NumSubdivisions = (int)Math.Floor(maxDimension / subDivSize);
            }
            else
            {
                photometryDataInfo.NumSubdivisions = 0;
            }

            // The entry is assigned back; if PhotometryDataInfo is a value type, the changes made
            // to the local copy would otherwise be lost.
            _photometryDataInfos[i] = photometryDataInfo;
        }
    }

    /// <summary>
    /// Left luminaire at the origin, right luminaire at distanceBetweenLeos on x, both at
    /// lightPointHeight, and the calculation point on the floor at z = 0.
    /// </summary>
    private double GetIlluminance(double lightPointHeight,
                                  double distanceBetweenLeos,
                                  double calcPointPosX, double calcPointPosY,
                                  double cAngleLeoLeftInDeg, double cAngleLeoRightInDeg)
    {
        // define light point position of left luminaire
        Vector3D lightPointPositionLeoLeft = new Vector3D(0.0, 0.0, lightPointHeight);
        // define light point position of right luminaire
        Vector3D lightPointPositionLeoRight = new Vector3D(distanceBetweenLeos, 0.0, lightPointHeight);

        // define point
        Vector3D calcPoint = new Vector3D(calcPointPosX, calcPointPosY, 0d);

        double illuminanceLeoLeft = (cAngleLeoLeftInDeg < 0.0)
            ? 0.0
            : GetIlluminance(lightPointPositionLeoLeft, calcPoint, cAngleLeoLeftInDeg);

        double illuminanceLeoRight = (cAngleLeoRightInDeg < 0.0)
            ? 0.0
            : GetIlluminance(lightPointPositionLeoRight, calcPoint, cAngleLeoRightInDeg);

        var resIlluminance = illuminanceLeoLeft + illuminanceLeoRight;
        return resIlluminance;
    }

    /// <summary>
    /// Adds the contribution of every photometry set at the same light point, using point sources
    /// or subdivided ones according to NumSubdivisions.
    /// </summary>
    private double GetIlluminance(Vector3D lightPointPosition, Vector3D calcPoint, double cAngleInDeg)
    {
        var illuminance = 0.0;
        foreach (var photometryDataInfo in _photometryDataInfos)
        {
            if(photometryDataInfo.NumSubdivisions == 0)
            {
                illuminance += CalculateIlluminance(photometryDataInfo, lightPointPosition, calcPoint, cAngleInDeg);
            }
            else
            {
                illuminance += CalculateIlluminanceSubdivided(photometryDataInfo, lightPointPosition, calcPoint, cAngleInDeg);
            }
        }

        return illuminance;
    }

    private double CalculateIlluminance(PhotometryDataInfo photometryDataInfo, Vector3D lightPointPosition, Vector3D calcPoint, double cAngleInDeg)
    {
        CalcGAngleAndDistance(lightPointPosition, calcPoint, out var gAngleInRad, out var distanceLeoCalcPoint);
        var azimuthOffset = GetAzimuthOffsetInRad(lightPointPosition, calcPoint);
        // The azimuth offset lies between 0 and 90 degrees, whatever quadrant the point is in, and
        // is added to the luminaire's C angle.
        cAngleInDeg = NormalizeAngle(cAngleInDeg + (azimuthOffset).ToDegree());

        // lamp flux is defined in lm not in klm
        var luminaireFlux = photometryDataInfo.PhotometryData.Calculations.IntegratedFluxes.Sum;

        // DistLeoCalcPkt is measured in meter
        var illuminance = PhotometryInverseSquareLaw(photometryDataInfo, distanceLeoCalcPoint, cAngleInDeg, gAngleInRad, luminaireFlux);
        return illuminance;
    }

    /// <summary>
    /// Models the luminaire as NumSubdivisions + 1 sources spaced evenly along its longer side and
    /// centred on the light point, each with an equal share of the flux. Example: 1.5 m with 3
    /// subdivisions gives a step of 0.375 and sources at -0.5625, -0.1875, 0.1875 and 0.5625.
    /// </summary>
    private double CalculateIlluminanceSubdivided(PhotometryDataInfo photometryDataInfo, Vector3D lightPointPosition, Vector3D calcPoint, double cAngleInDeg)
    {
        var azimuthOffset = GetAzimuthOffsetInRad(lightPointPosition, calcPoint);
        var cAngleInRad = NormalizeAngle(cAngleInDeg + azimuthOffset.ToDegree()).ToRadian();

        var length = photometryDataInfo.IdxMaxDimension == PhotometryDataInfo.Dimension.Length
            ? photometryDataInfo.Leo.Length
            : photometryDataInfo.Leo.Width;

        length /= 1000; // convert mm to m
        var startPosLeo = -length / 2.0;
        var stepSize = length / (photometryDataInfo.NumSubdivisions + 1);
        var luminaireFlux = photometryDataInfo.PhotometryData.Calculations.IntegratedFluxes.Sum;
        luminaireFlux /= photometryDataInfo.NumSubdivisions + 1;

        var illuminance = 0d;
        for (uint i = 0; i <= photometryDataInfo.NumSubdivisions; i++)
        {
            // The first advance is half a step, so the sources sit at the centres of equal
            // segments.
            var localStepSize = i == 0 ? (stepSize / 2) : stepSize;
            startPosLeo += localStepSize;
            var currentLightPointPosition = new Vector3D(lightPointPosition);
            var xOffset = Math.Cos(cAngleInRad) * startPosLeo;
            var yOffset = -Math.Sin(cAngleInRad) * startPosLeo;
            // The offset is rotated by the C angle; for a luminaire whose longer side is its
            // width, the x and y parts are swapped.
            if (photometryDataInfo.IdxMaxDimension == PhotometryDataInfo.Dimension.Length)
            {
                currentLightPointPosition[0] += xOffset;
                currentLightPointPosition[1] += yOffset;
            }
            else
            {
                currentLightPointPosition[0] += yOffset;
                currentLightPointPosition[1] += xOffset;
            }

            CalcGAngleAndDistance(currentLightPointPosition, calcPoint, out var gAngleInRad, out var distanceLeoCalcPoint);

            double diffX = Math.Abs(calcPoint.X - currentLightPointPosition.X);
            // Each source's C angle is shifted by the angle of its sideways displacement from the
            // light point against its x distance to the point.
            double diffY = Math.Abs(currentLightPointPosition.Y - lightPointPosition.Y);
            double dNullDeltaDeg = Math.Atan2(Math.Abs(diffY), diffX).ToDegree();
            var currentCAngleInDeg = NormalizeAngle(dNullDeltaDeg + cAngleInDeg);

            illuminance += PhotometryInverseSquareLaw(photometryDataInfo, distanceLeoCalcPoint, currentCAngleInDeg, gAngleInRad, luminaireFlux);
        }

        return illuminance;
    }

    private void CalcGAngleAndDistance(Vector3D lightPointPosition, Vector3D calcPoint, out double gAngleInRad,
        out double distanceLeoCalcPoint)
    {
        // DistLeoCalcPkt is measured in meter
        var vectorLeoToCalcPoint = calcPoint - lightPointPosition;
        distanceLeoCalcPoint = vectorLeoToCalcPoint.GetLength();
        // The light point's Z is used as the vertical leg, which holds because calculation points
        // lie at z = 0. Example: height 3 and a point 4 away give a distance of 5 and acos(0.6),
        // about 53.13 degrees.
        gAngleInRad = Math.Acos(lightPointPosition.Z / distanceLeoCalcPoint);
    }

    /// <summary>
    /// Returns a value in [0, pi/2] because absolute differences are used; e.g. dx = -3, dy = 3
    /// gives pi/4.
    /// </summary>
    private double GetAzimuthOffsetInRad(Vector3D lightPointPosition, Vector3D calcPointPosition)
    {
        double diffX = Math.Abs(lightPointPosition.X - calcPointPosition.X);
        double diffY = Math.Abs(lightPointPosition.Y - calcPointPosition.Y);
        double angleInRad = Math.Atan2(Math.Abs(diffY), diffX);
        return angleInRad;
    }

    /// <summary>
    /// Only values above 360 or below -360 are folded, so results stay within [-360, 360]; e.g. 450
    /// becomes 90, while 360 stays 360.
    /// </summary>
    private double NormalizeAngle(double angleInDeg)
    {
        for (; angleInDeg > 360; angleInDeg -= 360) { }
        for (; angleInDeg < -360; angleInDeg += 360) { }
        return angleInDeg;
    }

    /// <summary>
    /// Illuminance = intensity per klm times flux in klm, divided by distance squared, times
    /// cos(gamma). Example: 200 at 1000 lm, distance 5 and cos 0.6 give 200 / 25 * 0.6 = 4.8.
    /// </summary>
    private double PhotometryInverseSquareLaw(PhotometryDataInfo photometryDataInfo, double distanceLeoCalcPoint, double cAngleInDeg, double gAngleInRad, double luminaireFlux)
    {
        var distanceSquare = distanceLeoCalcPoint * distanceLeoCalcPoint;
        double illuminance =
            photometryDataInfo.PhotometryData.Calculations.GetIntensity(InterpolationType.Linear, cAngleInDeg, gAngleInRad.ToDegree(), true) // [cd] ; [klm/sr]
            * luminaireFlux / 1000
            / distanceSquare // [sqr(m)]
            * Math.Cos(gAngleInRad);
        return illuminance;
    }

    /// <summary>
    /// For each grid point, the direction runs from the point towards the luminaire origin. The
    /// value is intensity times intensityFactor times the ZAxis product term, divided by distance
    /// squared.
    /// </summary>
    private void CreateIlluminanceGrid(CalculationGrid grid, CoordSys3D leoCoordSys, ILightDistributionCalculator lightDistribution, double intensityFactor)
    {

        for (var p = 0; p < grid.Points.Length; p++)
        {
            // Punkt in Leuchtenkoordinatensystem transformieren
            var directionVector = leoCoordSys.Origin - grid.Points[p];
            var distance = directionVector.GetLength();

            var normalizedDirection = Vector3D.Normalize(directionVector);
            var cdirection = (normalizedDirection * Vector3D.ZAxis) / normalizedDirection.GetLength();

            double currentIntensityValue =
                      CalculateIntensityValue(normalizedDirection,
                                              lightDistribution,
                                              leoCoordSys)
                      * intensityFactor // Angabe in klm
                      * cdirection
                      / (distance * distance);
            grid.Values[p] = (currentIntensityValue);
        }
    }

    private double CalculateIntensityValue(Vector3D normalizedDirection, ILightDistributionCalculator calc, CoordSys3D leoCoordSys, bool considerRotation = true)
    {
        var transformedDir = normalizedDirection;
        if (considerRotation)
        {
            transformedDir = leoCoordSys.TransformIntoMyCoordSys(normalizedDirection);
        }

        double theta1;
        if (transformedDir.Y < 0)
        {
            theta1 = Math.Atan2(transformedDir.Y, transformedDir.X);
            // A negative azimuth is moved into [0, 2pi); e.g. -pi/2 becomes 3pi/2, that is 270
            // degrees.
            for (; theta1 < 0; theta1 += 2 * Math.PI) { };
        }
        else
        {
            theta1 = Math.Atan2(transformedDir.Y, transformedDir.X);
        }

        if ((transformedDir.Z < -1) || (transformedDir.Z > 1))
        {
            // Keeps the argument of Acos within [-1, 1], so rounding drift cannot produce NaN.
            ClampZ(ref transformedDir);
        }

        // The polar angle is measured from -Z, so a direction straight down the luminaire's view
        // axis gives 0 degrees.
        var theta2 = Math.Acos(-transformedDir.Z);
        var angleTheta1 = theta1.ToDegree();
        var angleTheta2 = theta2.ToDegree();
        return calc.GetIntensity(InterpolationType.Linear, angleTheta1, angleTheta2, false);
    }

    /// <summary>
    /// Called only when Z is outside [-1, 1]; under that precondition it pins Z to the nearer of 1
    /// or -1.
    /// </summary>
    private static void ClampZ(ref Vector3D v)
    {
        if (v.Z > 1.0)
        {
            v.Z = 1;
        }
        if (v.Z < 1.0)
        {
            v.Z = -1;
        }
    }

    /// <summary>
    /// Running min/max over the sampled illuminances. A test fails once min / max drops below 1 /
    /// Limit; e.g. with Limit 40, min 0.5 and max 25 give 0.02 &lt; 0.025, which fails.
    /// </summary>
    private struct Diversity
    {
        public Diversity(double limit)
        {
            Min = double.MaxValue;
            Max = double.MinValue;
            Limit = limit;
        }

        private double Min { get; set; }
        private double Max { get; set; }
        private double Limit { get; }
        public bool UpdateAndTest(double illuminance)
        {
            Min = Math.Min(illuminance, Min);
            Max = Math.Max(illuminance, Max);

            return !((Min / Max) < 1 / Limit);
        }
    }

    /// <summary>
    /// Step state for the search in CalculateDistance. It is a struct kept in a local variable, so
    /// its methods change that local in place.
    /// </summary>
    private struct Distance
    {
        /// <summary>
        /// The search stops once Step is no longer above this value, so the finest step actually
        /// tried is 0.01.
        /// </summary>
        private const double MIN_STEP = 0.001;
        
        public Distance(double startStep)
        {
            Step = startStep;
            CurrentDistance = 0.0;
            PrevDistance = 0.0;
        }
        
        private double Step { get; set; }
        public double CurrentDistance { get; set; } 
        private double PrevDistance { get; set; }

        /// <summary>
        /// Remembers the last distance before advancing, so that DecStep can return to it.
        /// </summary>
        public bool Continue()
        {
            var keepGoing = Step > MIN_STEP;
            if (keepGoing)
            {
                PrevDistance = CurrentDistance;
                CurrentDistance += Step;
            }
            return keepGoing;
        }

        /// <summary>
        /// Goes back to the last distance that passed and refines the step tenfold.
        /// </summary>
        public void DecStep()
        {
            Step /= 10;
            CurrentDistance = PrevDistance;
        }
    }
}

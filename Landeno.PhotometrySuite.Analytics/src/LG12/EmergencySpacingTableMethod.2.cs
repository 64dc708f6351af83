/*
 * Computes how far apart emergency luminaires may be mounted at a given height, by evaluating
 * point illuminance from the added photometry data and widening the spacing until a
 * minimum-illuminance or max/min diversity test fails. Each public calculation first sets the
 * escape-route flag and refreshes the per-luminaire subdivision for the height, then calls the
 * private CalculateDistance once per pair of C-angles. CalculateDistance grows a candidate spacing
 * in tenfold-shrinking steps and checks each candidate with CheckDistance, which samples floor
 * points between one or two luminaires. The alternative anti-panic method instead sums four
 * illuminance grids from luminaires at the corners of a rectangle and bisects the rectangle size
 * until it converges. The photometry list and the escape-route flag are instance state that every
 * calculation on the same object reads and rewrites.
 */
using Landeno.PhotometrySuite.Analytics.Public;
using Landeno.PhotometrySuite.Core.MathFunctions;
using Landeno.PhotometrySuite.Core.Public;

using System.Linq;
using System.Threading.Tasks;

namespace Landeno.PhotometrySuite.Analytics.LG12;

/// <summary>
/// Spacing search for emergency luminaires; a C-angle of -1 for the second luminaire means only one
/// luminaire, facing a wall, contributes.
/// </summary>
internal class EmergencySpacingTableMethod : IEmergencySpacingTableMethod
{
    /// <summary>
    /// Spacing that grows by Step until a check fails, then falls back to the last passing value
    /// and continues with a step ten times smaller. Example: 1 and 2 pass and 3 fails, so it falls
    /// back to 2 and tries 2.1, 2.2 and so on, then refines again in hundredths.
    /// </summary>
    private struct Distance
    {
        /// <summary>
        /// The search ends once the step has been reduced to no more than this, so the finest step
        /// tried is about a thousandth of the start step of 1.
        /// </summary>
        private const double MIN_STEP = 1.0 / 1000.0;

        public Distance(double startStep)
        {
            Step = startStep;
            CurrentDistance = 0;
            PrevDistance = 0;
        }

        private double Step { readonly get; set; }
        public double CurrentDistance { readonly get; set; }
        private double PrevDistance { readonly get; set; }

        /// <summary>
        /// Advances to the next candidate and returns true, or returns false without moving when
        /// the step is already too small. The step only shrinks in DecStep, so the search can end
        /// only after a failed check.
        /// </summary>
        public bool Continue()
        {
            var continueCalc = Step > MIN_STEP;
            if (continueCalc)
            {
                PrevDistance = CurrentDistance;
                CurrentDistance += Step;
            }
            return continueCalc;
        }

        /// <summary>
        /// Reverts to the distance before the failing one, so the next Continue tries it plus the
        /// smaller step.
        /// </summary>
        public void DecStep()
        {
            Step /= 10.0;
            CurrentDistance = PrevDistance;
        }
    }

    /// <summary>
    /// Running minimum and maximum of the sampled illuminances, used to reject a spacing whose
    /// max/min ratio exceeds Limit.
    /// </summary>
    private struct Diversity
    {
        public Diversity(double limit)
        {
            // Starting at the opposite extremes makes the first sample set both Min and Max.
            Min = double.MaxValue;
            Max = double.MinValue;
            Limit = limit;
        }

        private double Min { readonly get; set; }
        private double Max { readonly get; set; }
        double Limit { get; }

        /// <summary>
        /// Returns false once Min/Max drops below 1/Limit. Example: Limit 40 gives a bound of
        /// 0.025, so Min 0.5 with Max 25 (ratio 0.02) fails.
        /// </summary>
        public bool UpdateAndTest(double illuminance)
        {
            Min = System.Math.Min(illuminance, Min);
            Max = System.Math.Max(illuminance, Max);

            if (Min / Max < (1.0 / Limit))
            {
                return false;
            }
            return true;
        }
    }

    /// <summary>
    /// When true, CheckDistance also tests the points a quarter of the escape route width off the
    /// centre line. Each public calculation sets it before searching.
    /// </summary>
    private bool _isEscapeRoute = false;
    /// <summary>
    /// One entry per added photometry data set. Their illuminances are summed at every point, so
    /// all entries act together as the luminaire at each position.
    /// </summary>
    private readonly System.Collections.Generic.List<PhotometryDataInfo> _photometryDataInfos = new();

    /// <summary>
    /// Constructor of the EmergencySpacingTableMethod-Class
    /// </summary>
    /// <param name="inputParams">Input settings from the user</param>
    public EmergencySpacingTableMethod(SpacingTableInputParams inputParams)
    {
        _isEscapeRoute = false;
        InputParams = inputParams;
    }

    /// <summary>
    /// Constructor of the EmergencySpacingTableMethod-Class
    /// </summary>
    /// <param name="inputParams">Input settings from the user</param>
    /// <param name="photometryData">Photometry data</param>
    public EmergencySpacingTableMethod(SpacingTableInputParams inputParams,
        IPhotometryData photometryData) : this(inputParams)
    {
        AddPhotometryData(photometryData);
    }

    /// <summary>
    /// Constructor of the EmergencySpacingTableMethod-Class
    /// </summary>
    /// <param name="inputParams">Input settings from the user</param>
    /// <param name="photometryDataList">List of IPhotometryData</param>
    public EmergencySpacingTableMethod(SpacingTableInputParams inputParams,
        System.Collections.Generic.IList<IPhotometryData> photometryDataList) : this(inputParams)
    {
        AddPhotometryData(photometryDataList);
    }

    /// <summary>
    /// The input settings of the user
    /// </summary>
    public SpacingTableInputParams InputParams { get; }

    /// <summary>
    /// Adds photometry data
    /// </summary>
    /// <param name="photometryData">Photometry data</param>
    public void AddPhotometryData(IPhotometryData photometryData)
    {
        // Null is ignored here, while the list overload adds every element without checking it.
        if (photometryData is not null)
        {
            _photometryDataInfos.Add(new(photometryData));
        }
    }

    /// <summary>
    /// Adds photometry data
    /// </summary>
    /// <param name="photometryDataList">List of photometry data</param>
    public void AddPhotometryData(System.Collections.Generic.IList<IPhotometryData> photometryDataList)
    {
        // Each element is wrapped as it is; the list itself must be non-null.
        foreach (IPhotometryData photData in photometryDataList)
        {
            _photometryDataInfos.Add(new(photData));
        }
    }

    /// <summary>
    /// Calculates EN 1671-12 accordling to Annex E - Method 1
    /// </summary>
    /// <param name="lightPointHeight">The light point height in meter</param>
    /// <returns>SpacingTableEntry-datatype containing the calculated distances</returns>
    public SpacingTableEntry CalculateEntry(double lightPointHeight)
    {
        // Five spacings, with C 90 and C 0 as the two luminaire axes; 270 and 180 are the C-planes
        // of the opposing luminaire, and -1 means a wall instead of a second luminaire.
        SpacingTableEntry entry = new();
        _isEscapeRoute = true;
        // Subdivision depends on the height, so it must be refreshed before any distance is
        // searched.
        CheckLeosForSubdividing(lightPointHeight);

        // Axial-Axial
        entry.DistanceAxialAxial = CalculateDistance(lightPointHeight, 90.0, 270.0);

        // Axial-Wall
        entry.DistanceAxialWall = CalculateDistance(lightPointHeight, 90.0, -1);

        // Transverse-Axial
        entry.DistanceTransverseAxial = CalculateDistance(lightPointHeight, 0.0, 270.0);

        // Transverse-Transverse
        entry.DistanceTransverseTransverse = CalculateDistance(lightPointHeight, 0.0, 180.0);

        // Wall-Transverse
        entry.DistanceWallTransverse = CalculateDistance(lightPointHeight, 0.0, -1);

        return entry;
    }

    /// <summary>
    /// Calculates EN 1671-12 general for a luminaire
    /// </summary>
    /// <param name="lightPointHeight">The light point height in meter</param>
    /// <param name="cAngleInDeg">The angle in degree for the calculation</param>
    /// <returns>SpacingEscapeRoute-datatype containing the calculated distances</returns>
    public SpacingEscapeRoute CalculateDistance(double lightPointHeight, double cAngleInDeg)
    {
        _isEscapeRoute = true;
        SpacingEscapeRoute distances = new();
        CheckLeosForSubdividing(lightPointHeight);
        // The opposite C-plane, e.g. 90 gives 270; the wall distance looks away from the second
        // luminaire along this plane.
        double angleWallLuminaire = NormalizeAngle(cAngleInDeg + 180.0);

        distances.DistanceWallToLuminaire = CalculateDistance(lightPointHeight, angleWallLuminaire, -1);
        // The left luminaire uses cAngleInDeg and the right one the opposite plane, so the two
        // face each other across the sampled span.
        distances.DistanceLuminaireToLuminaire = CalculateDistance(lightPointHeight, cAngleInDeg, angleWallLuminaire);

        return distances;
    }

    /// <summary>
    /// Calculates EN 1671-12 according to Annex E - Method 2
    /// </summary>
    /// <param name="lightPointHeight">The light point height in meter</param>
    /// <param name="cAngleInDeg">The angle in degree for the calculation</param>
    /// <returns>SpacingAntiPanic-datatype containing the calculated distances</returns>
    public SpacingAntiPanic CalculateAntiPanicDistances(double lightPointHeight, double cAngleInDeg)
    {
        // Anti-panic mode checks only the centre-line points; the half-width test is skipped.
        _isEscapeRoute = false;
        SpacingAntiPanic distances = new();
        CheckLeosForSubdividing(lightPointHeight);

        // The variables are reused: some hold normalized angles and others hold searched
        // distances, as each assignment shows.
        double angleWallBorderSecond, angleWallLuminaire, angleWallWall, angleWallBorderFirst, angleBorderLuminaire;
        // distances border
        angleWallBorderSecond = NormalizeAngle(cAngleInDeg + 135.0);
        // Single-luminaire reach along the diagonal C-plane at +135 degrees, stored in
        // angleWallBorderFirst.
        angleWallBorderFirst = CalculateDistance(lightPointHeight, angleWallBorderSecond, -1);

        angleWallLuminaire = NormalizeAngle(cAngleInDeg + 180.0);
        angleWallWall = CalculateDistance(lightPointHeight, angleWallLuminaire, -1);
        angleWallLuminaire = NormalizeAngle(cAngleInDeg + 90.0);
        angleBorderLuminaire = CalculateDistance(lightPointHeight, angleWallLuminaire, -1);

        // 0.785398 is about pi/4, so this projects the diagonal reach onto an axis. Example: a 10
        // m diagonal gives about 7.07 m.
        double tmpBorderFirst = System.Math.Sin(0.785398) * angleWallBorderFirst;

        // If the projected diagonal is shorter than the wall distance, it limits both border
        // spacings. Otherwise the transverse one uses the wall distance and the axial one uses the
        // +90 reach.
        bool borderToWall = tmpBorderFirst < angleWallWall;
        distances.DistanceBorderTransverse = borderToWall ? tmpBorderFirst : angleWallWall;
        distances.DistanceBorderAxial = borderToWall ? tmpBorderFirst : angleBorderLuminaire;

        // transverse - transverse
        angleBorderLuminaire = NormalizeAngle(cAngleInDeg + 180.0);
        // Luminaire-to-luminaire distance with the two units facing each other along cAngleInDeg.
        angleWallLuminaire = CalculateDistance(lightPointHeight, cAngleInDeg, angleBorderLuminaire);

        angleWallBorderSecond = NormalizeAngle(cAngleInDeg + 45.0);
        angleWallBorderFirst = NormalizeAngle(cAngleInDeg + 135.0);
        // The second pair is sampled with the C-planes at +45 and +135, and its result is
        // projected with the same factor before it is compared with the direct distance.
        angleWallWall = CalculateDistance(lightPointHeight, angleWallBorderSecond, angleWallBorderFirst);

        double tmp_optimize = System.Math.Sin(0.785398) * angleWallWall;
        // Takes the smaller of the projected diagonal pair distance and the direct facing
        // distance.
        distances.DistanceTransverseTransverse = tmp_optimize < angleWallLuminaire ? tmp_optimize : angleWallLuminaire;

        // axial - axial
        angleWallBorderSecond = NormalizeAngle(cAngleInDeg + 90.0);
        angleWallBorderFirst = NormalizeAngle(cAngleInDeg + 270.0);
        // Axial pair with planes at +90 and +270, compared below with a projected pair at +225 and
        // +135.
        angleWallWall = CalculateDistance(lightPointHeight, angleWallBorderSecond, angleWallBorderFirst);

        angleWallBorderSecond = NormalizeAngle(cAngleInDeg + 225);
        angleWallBorderFirst = NormalizeAngle(cAngleInDeg + 135.0);
        angleWallLuminaire = CalculateDistance(lightPointHeight, angleWallBorderSecond, angleWallBorderFirst);

        tmp_optimize = System.Math.Sin(0.785398) * angleWallLuminaire;
        // The smaller of the two limits the axial spacing.
        distances.DistanceAxialAxial = tmp_optimize < angleWallWall ? tmp_optimize : angleWallWall;

        return distances;
    }

    /// <summary>
    /// Calculates EN 1671-12 according to Annex E - Method 2
    /// </summary>
    /// <param name="lightPointHeight">The light point height in meter</param>
    /// <returns>SpacingAntiPanic-datatype containing the calculated distances</returns>
    public SpacingAntiPanic CalculateAntiPanicDistancesAlternativeLuminaireLuminaireDistances(double lightPointHeight)
    {
        // Border and other values come from Method 2 at C 0; only the axial and transverse
        // spacings are replaced by the grid search below.
        SpacingAntiPanic spacingAntiPanic = CalculateAntiPanicDistances(lightPointHeight, 0.0);

        bool minimalDistanceCalculated = false;
        bool firstCalculation = true;
        // Bisection brackets as [x, y]: upperBorder is a size that failed (or an assumed failing
        // one) and lowerBorder is a size where every point passed.
        double[] upperBorder = null;
        double[] lowerBorder = null;

        // Initial search area of 50 x 50 with 500 points per side, i.e. 0.1 between points.
        double xLength = 50.0;
        double yLength = 50.0;
        int gridPointsX = 500;
        int gridPointsY = 500;

        // Only the first photometry entry is used here; First throws if none has been added.
        PhotometryDataInfo photometryDataInfo = _photometryDataInfos.First();
        IPhotometryData photometryData = photometryDataInfo.PhotometryData;
        ILightDistributionCalculator lightDistribution = photometryData.Calculations;
        double intensityFactor = lightDistribution.GetIntensityFactor();

        while (!minimalDistanceCalculated)
        {
            // Grids and luminaire frames are rebuilt every pass because the area and point counts
            // change.
            var coordinateSystems = SetupCoordinateSystems(gridPointsX, gridPointsY, xLength, yLength, lightPointHeight);
            var calculationGrids = SetupCalculationGrids(gridPointsX, gridPointsY, xLength, yLength);

            CreateIlluminanceGrid(calculationGrids[0], coordinateSystems[0], lightDistribution, intensityFactor);
            // Each task writes only its own grid, while the light distribution calculator is read
            // by all four at once.
            Parallel.Invoke(
                () => CreateIlluminanceGrid(calculationGrids[0], coordinateSystems[0], lightDistribution, intensityFactor)
                , () => CreateIlluminanceGrid(calculationGrids[1], coordinateSystems[1], lightDistribution, intensityFactor)
                , () => CreateIlluminanceGrid(calculationGrids[2], coordinateSystems[2], lightDistribution, intensityFactor)
                , () => CreateIlluminanceGrid(calculationGrids[3], coordinateSystems[3], lightDistribution, intensityFactor)
            );

            // The first pass only shrinks the area to the extent that meets the threshold; the
            // bisection starts with the second pass.
            if (firstCalculation)
            {
                CalculationBoundryIsWithinThreshold(calculationGrids, gridPointsX, gridPointsY, ref xLength, ref yLength);
                firstCalculation = false;
            }
            else
            {
                bool allValuesAboveThreshold = IsEachValueAboveThreshold(calculationGrids);
                // Ends the loop once both bracket widths are 0.1 or less.
                minimalDistanceCalculated = SuccessiveApproximation(allValuesAboveThreshold, ref upperBorder, ref lowerBorder, ref xLength, ref yLength);

                // Point count follows the new size at ten per whole unit of the length, keeping
                // the spacing near 0.1.
                gridPointsX = xLength.ToInt() * 10; //accuracy*10 will give records depends of our x,y steps have to begin with 10m. now is 1-0.1m
                gridPointsY = yLength.ToInt() * 10;
            }
        }

        // 2% of the larger passing length is subtracted from both results. Example: lowerBorder
        // [20.0, 16.0] gives 0.4, so the transverse spacing is 19.6 and the axial spacing is 15.6.
        // lowerBorder is non-null here because the loop ends only after a passing pass.
        double percentageReduce = lowerBorder[0] > lowerBorder[1] ? lowerBorder[0] * 0.02 : lowerBorder[1] * 0.02;

        spacingAntiPanic.DistanceAxialAxial = System.Math.Round(lowerBorder[1] - percentageReduce, 1, System.MidpointRounding.AwayFromZero);
        spacingAntiPanic.DistanceTransverseTransverse = System.Math.Round(lowerBorder[0] - percentageReduce, 1, System.MidpointRounding.AwayFromZero);

        return spacingAntiPanic;
    }

    /// <summary>
    /// Places four luminaire frames at mounting height near the corners of the grid, all with the
    /// same axes. gridStep is points per unit length, so 2 / gridStep is two point spacings; with
    /// 500 points over 50 that is 0.2. The top pair is inset by one spacing.
    /// </summary>
    internal CoordSys3D[] SetupCoordinateSystems(int xCount, int yCount, double xLength, double yLength, double lightPointHeight)
    {
        var gridStepX = xCount / xLength;
        var gridStepY = yCount / yLength;

        Vector3D rotationColumn = new(-90.0, 1, 0);
        Vector3D rotationZAxisToColumn = new(0, 0, -1);   // from z-axis to column
        Vector3D origin = Vector3D.Zero;
        origin.X = 2 / gridStepX;
        origin.Y = 2 / gridStepY;
        origin.Z = lightPointHeight;
        CoordSys3D coordSysLowerLeft = new(origin, rotationColumn, rotationColumn % rotationZAxisToColumn, rotationZAxisToColumn);

        origin = Vector3D.Zero;
        origin.X = xLength - 2 / gridStepX;
        origin.Y = 2 / gridStepY;
        origin.Z = lightPointHeight;
        CoordSys3D coordSysLowerRight = new(origin, rotationColumn, rotationColumn % rotationZAxisToColumn, rotationZAxisToColumn);

        origin = Vector3D.Zero;
        origin.X = 2 / gridStepX;
        origin.Y = yLength - 1 / gridStepY;
        origin.Z = lightPointHeight;
        CoordSys3D coordSysUpperLeft = new(origin, rotationColumn, rotationColumn % rotationZAxisToColumn, rotationZAxisToColumn);

        origin = Vector3D.Zero;
        origin.X = xLength - 2 / gridStepX;
        origin.Y = yLength - 1 / gridStepY;
        origin.Z = lightPointHeight;
        CoordSys3D coordSysUpperRight = new(origin, rotationColumn, rotationColumn % rotationZAxisToColumn, rotationZAxisToColumn);



        CoordSys3D[] coordinateSystems = [
            coordSysLowerLeft,
            coordSysLowerRight,
            coordSysUpperLeft,
            coordSysUpperRight
        ];

        return coordinateSystems;
    }

    /// <summary>
    /// One grid plus three deep copies, so all four share the point layout and indices line up when
    /// their values are summed per point.
    /// </summary>
    internal ICalculationGrid[] SetupCalculationGrids(int xCount, int yCount, double xLength, double yLength)
    {
        var calculationGrid = Core.Module.CreateCalculationGrid(xLength, yLength, xCount, yCount);
        var calculationGridLowerRight = calculationGrid.DeepCopy();
        var calculationGridUpperLeft = calculationGrid.DeepCopy();
        var calculationGridUpperRight = calculationGrid.DeepCopy();

        var calculationGrids = new ICalculationGrid[]
        {
            calculationGrid,
            calculationGridLowerRight,
            calculationGridUpperLeft,
            calculationGridUpperRight
        };

        return calculationGrids;
    }

    /// <summary>
    /// Passes only if the four luminaires together reach EMinCenterLine at every grid point; it
    /// stops at the first point that falls short.
    /// </summary>
    internal bool IsEachValueAboveThreshold(ICalculationGrid[] calculationGrids)
    {
        for (int i = 0; i < calculationGrids[0].Values.Length; i++)
        {
            var sum = calculationGrids[0].Values[i] + calculationGrids[1].Values[i]
                + calculationGrids[2].Values[i] + calculationGrids[3].Values[i];
            if (sum < InputParams.EMinCenterLine)
            {
                return false;
            }
        }
        return true;
    }

    /// <summary>
    /// Estimates a starting size by counting points that reach the threshold in the first row (the
    /// first xCount values) and the first column (every xCount-th value). Each count is multiplied
    /// by the point spacing, rounded to 0.1 and doubled. Example: 80 points at 0.1 give 8.0, so the
    /// length becomes 16.0. Passing points are counted wherever they lie in the row, not only as a
    /// contiguous run.
    /// </summary>
    internal void CalculationBoundryIsWithinThreshold(
        ICalculationGrid[] calculationGrids,
        int xCount,
        int yCount,
        ref double xLength,
        ref double yLength)
    {
        System.Collections.Generic.List<double> summedValues = [];
        var distX = calculationGrids.First().DistanceInX;
        var distY = calculationGrids.First().DistanceInY;
        System.Collections.Generic.List<double> oneLineInXDir = [];
        System.Collections.Generic.List<double> oneLineInYDir = [];
        for (int i = 0; i < calculationGrids[0].Values.Length; i++)
        {
            var hTemp = calculationGrids[0].Values[i] + calculationGrids[1].Values[i]
                + calculationGrids[2].Values[i] + calculationGrids[3].Values[i];
            summedValues.Add(hTemp);
        }

        // beam one line in dir of x first row of the grid
        for (int i = 0; i < xCount; i++)
        {
            if (summedValues[i] >= InputParams.EMinCenterLine)
            {
                oneLineInXDir.Add(summedValues[i]);
            }
        }

        // beam one line in dir of y first column of the grid
        for (int i = 0; i < summedValues.Count; i += xCount)
        {
            if (summedValues[i] >= InputParams.EMinCenterLine)
            {
                oneLineInYDir.Add(summedValues[i]);
            }
        }

        xLength = System.Math.Round(oneLineInXDir.Count * distX, 1, System.MidpointRounding.AwayFromZero) * 2;
        yLength = System.Math.Round(oneLineInYDir.Count * distY, 1, System.MidpointRounding.AwayFromZero) * 2;
    }

    /// <summary>
    /// Bisection on the area size. A failing size becomes aboveTarget and the next size is half of
    /// it, or the midpoint towards belowTarget if one exists. A passing size becomes belowTarget;
    /// with no failing size yet, twice the size is taken as the upper bound. Example: above 20 and
    /// below 10 give 15 next. Returns true when both gaps, rounded to 0.1, are at most 0.1.
    /// </summary>
    internal bool SuccessiveApproximation(
        bool allValuesAboveThreshold,
        ref double[] aboveTarget,
        ref double[] belowTarget,
        ref double xLength,
        ref double yLength)
    {
        // find boundary
        if (!allValuesAboveThreshold)
        {
            aboveTarget = [xLength, yLength];
            if (belowTarget is null)
            {
                xLength /= 2.0;
                yLength /= 2.0;
            }
            else
            {
                xLength = System.Math.Round(aboveTarget[0] - ((aboveTarget[0] - belowTarget[0]) / 2), 1, System.MidpointRounding.AwayFromZero);
                yLength = System.Math.Round(aboveTarget[1] - ((aboveTarget[1] - belowTarget[1]) / 2), 1, System.MidpointRounding.AwayFromZero);
            }
        }
        else
        {
            belowTarget = [xLength, yLength];
            if (aboveTarget is null)
            {
                aboveTarget = [2 * xLength, 2 * yLength];
            }
            else
            {
                xLength = System.Math.Round(aboveTarget[0] - ((aboveTarget[0] - xLength) / 2), 1, System.MidpointRounding.AwayFromZero);
                yLength = System.Math.Round(aboveTarget[1] - ((aboveTarget[1] - yLength) / 2), 1, System.MidpointRounding.AwayFromZero);
            }
        }

        // abort criteria
        if (belowTarget is null)
        {
            // Without a passing size there is no bracket yet, so the search must go on.
            return false;
        }

        var deltaX = System.Math.Round(aboveTarget[0] - belowTarget[0], 1);
        var deltaY = System.Math.Round(aboveTarget[1] - belowTarget[1], 1);
        return deltaX <= 0.1 && deltaY <= 0.1;
    }

    /// <summary>
    /// Returns the largest spacing that passes CheckDistance, searched from step 1. A negative
    /// right angle turns the right luminaire off, which gives the wall-to-luminaire distance.
    /// </summary>
    private double CalculateDistance(double lightPointHeight, double cAngleLeoLeftInDeg, double cAngleLeoRightInDeg)
    {
        Distance distance = new(1);
        while (distance.Continue())
        {
            if (!CheckDistance(lightPointHeight, distance.CurrentDistance, cAngleLeoLeftInDeg, cAngleLeoRightInDeg))
            {
                distance.DecStep();
            }
        }
        return distance.CurrentDistance;
    }

    /// <summary>
    /// Samples maxIter + 1 floor points along the line from the left luminaire. For a facing pair
    /// (right minus left at most 180 and both angles non-negative) it takes 11 points up to the
    /// midpoint, assuming symmetry. Otherwise it takes 21 points over the whole span. Example: with
    /// a distance of 4, both cases step by 0.2, ending at 2.0 and 4.0 respectively.
    /// </summary>
    private bool CheckDistance(
        double lightPointHeight,
        double distanceBetweenLeos,
        double cAngleLeoLeftInDeg,
        double cAngleLeoRightInDeg)
    {
        Diversity diversity = new(InputParams.MaxDiversity);

        uint maxIter = 10;
        double maxIterDiv = 2.0;
        if (cAngleLeoRightInDeg - cAngleLeoLeftInDeg > 180.0 || cAngleLeoLeftInDeg < 0.0 || cAngleLeoRightInDeg < 0.0)
        {
            maxIter = 20;
            maxIterDiv = 1.0;
        }

        for (uint i = 0; i <= maxIter; i++)
        {
            double xPosition = distanceBetweenLeos * (double)i / (maxIter * maxIterDiv);
            double illuminance = GetIlluminance(
                lightPointHeight,
                distanceBetweenLeos,
                xPosition,
                0.0,
                cAngleLeoLeftInDeg,
                cAngleLeoRightInDeg);
            // Any centre-line point below the minimum rejects the spacing. The diversity ratio is
            // also tracked only over these centre-line points.
            if (illuminance < InputParams.EMinCenterLine)
            {
                return false;
            }
            if (!diversity.UpdateAndTest(illuminance))
            {
                return false;
            }
        }

        if (!_isEscapeRoute)
        {
            return true;
        }

        // The escape-route half-width check uses the same x positions shifted by a quarter of the
        // route width, against EMinHalfWidth and without a diversity test.
        for (uint i = 0; i <= maxIter; i++)
        {
            double xPosition = distanceBetweenLeos * (double)i / (maxIter * maxIterDiv);
            double illuminance = GetIlluminance(
                lightPointHeight,
                distanceBetweenLeos,
                xPosition,
                InputParams.EscapeRouteWidth / 4.0,
                cAngleLeoLeftInDeg,
                cAngleLeoRightInDeg);
            if (illuminance < InputParams.EMinHalfWidth)
            {
                return false;
            }
        }

        return true;
    }

    /// <summary>
    /// A luminaire is split when its longest side, scaled by 1/1000, exceeds a fifth of the
    /// mounting height. Example: length 1200 at height 2.5 gives 1.2 &gt; 0.5, so floor(2.4) = 2
    /// subdivisions, i.e. three sub-sources. Equal sides choose X. A height of 0 or less disables
    /// splitting.
    /// </summary>
    private void CheckLeosForSubdividing(double lightPointHeight)
    {
        for (int i = 0; i < _photometryDataInfos.Count; i++)
        {
            var photometryDataInfo = _photometryDataInfos[i];
            var maxDimension = System.Math.Max(photometryDataInfo.Leo.Length, photometryDataInfo.Leo.Width);
            photometryDataInfo.IdxMaxDimension
                = maxDimension.Equals(photometryDataInfo.Leo.Length) ? PhotometryDataInfo.Dimension.X : PhotometryDataInfo.Dimension.Y;
            maxDimension /= 1000.0;

            var product = lightPointHeight * 0.2;
            if ((maxDimension > product) && (product > 0.0))
            {
                photometryDataInfo.NumSubdivisions = (System.Int32)System.Math.Floor(maxDimension / product);
            }
            else
            {
                photometryDataInfo.NumSubdivisions = 0;
            }

            // The updated copy is stored back into the list.
            _photometryDataInfos[i] = photometryDataInfo;
        }
    }

    /// <summary>
    /// The left luminaire sits above the origin and the right one above (distanceBetweenLeos, 0),
    /// both at the given height; the point lies on the floor. A negative C-angle makes that
    /// luminaire contribute nothing.
    /// </summary>
    private double GetIlluminance(
      double lightPointHeight,
      double distanceBetweenLeos,
      double calcPointPosX,
      double calcPointPosY,
      double cAngleLeoLeftInDeg,
      double cAngleLeoRightInDeg)
    {
        Vector3D lightPosLeft = new(0.0, 0.0, lightPointHeight);
        Vector3D lightPosRight = new(distanceBetweenLeos, 0.0, lightPointHeight);
        Vector3D calcPoint = new(calcPointPosX, calcPointPosY, 0.0);

        var eL = cAngleLeoLeftInDeg < 0.0 ? 0.0 : GetIlluminance(lightPosLeft, calcPoint, cAngleLeoLeftInDeg);
        var eR = cAngleLeoRightInDeg < 0.0 ? 0.0 : GetIlluminance(lightPosRight, calcPoint, cAngleLeoRightInDeg);

        return eL + eR;
    }

    /// <summary>
    /// Sums every photometry entry at the same position, each as one source or as its subdivisions.
    /// </summary>
    private double GetIlluminance(Vector3D lightPointPosition, Vector3D calcPoint, double cAngleInDeg)
    {
        double completeValue = 0;
        foreach (var photometryDataInfo in _photometryDataInfos)
        {
            if (photometryDataInfo.NumSubdivisions == 0)
            {
                completeValue += CalculateIlluminance(photometryDataInfo, lightPointPosition, calcPoint, cAngleInDeg);
            }
            else
            {
                completeValue += CalculateIlluminanceSubdivided(photometryDataInfo, lightPointPosition, calcPoint, cAngleInDeg);
            }
        }
        return completeValue;
    }

    /// <summary>
    /// The C-angle is shifted by the azimuth of the point relative to the luminaire, and the
    /// inverse-square law is applied with the full integrated flux.
    /// </summary>
    private double CalculateIlluminance(
        PhotometryDataInfo photometryDataInfo,
        Vector3D lightPointPosition,
        Vector3D calcPoint,
        double cAngleInDeg)
    {
        CalcGAngleAndDistance(lightPointPosition, calcPoint, out var gAngleInRad, out var distanceLeoCalcPoint);

        var offset = GetAzimuthOffsetInRad(lightPointPosition, calcPoint);
        cAngleInDeg = NormalizeAngle(cAngleInDeg + offset.ToDegree());

        var integratedFlux = photometryDataInfo.PhotometryData.Calculations.IntegratedFluxes.Sum;
        var illuminance = PhotometryInverseSquareLaw(photometryDataInfo, distanceLeoCalcPoint, cAngleInDeg, gAngleInRad, integratedFlux);
        return illuminance;
    }

    /// <summary>
    /// Splits the luminaire along its longest side into NumSubdivisions + 1 equal pieces, each
    /// carrying an equal share of the flux. Example: 2 subdivisions of 1.2 give pieces of 0.4
    /// centred at -0.4, 0 and 0.4 from the luminaire position.
    /// </summary>
    private double CalculateIlluminanceSubdivided(
       PhotometryDataInfo photometryDataInfo,
       Vector3D lightPointPosition,
       Vector3D calcPoint,
       double cAngleInDeg)
    {
        double illuminance = 0.0;

        var offset = GetAzimuthOffsetInRad(lightPointPosition, calcPoint).ToDegree();
        var cAngleInRad = (NormalizeAngle(cAngleInDeg + offset)).ToRadian();

        var maxDimension
            = photometryDataInfo.IdxMaxDimension == PhotometryDataInfo.Dimension.X
            ? photometryDataInfo.Leo.Length
            : photometryDataInfo.Leo.Width;

        maxDimension /= 1000.0;

        var posOffsetToCenter = -maxDimension / 2.0;
        var devisionWidth = maxDimension / (photometryDataInfo.NumSubdivisions + 1);
        var subLumFlux = photometryDataInfo.PhotometryData.Calculations.IntegratedFluxes.Sum / (photometryDataInfo.NumSubdivisions + 1);

        for (uint i = 0; i <= photometryDataInfo.NumSubdivisions; i++)
        {
            // The first move is half a piece from the edge, reaching the first piece's centre;
            // each later move is a whole piece.
            var maxDimensionFragment = i == 0 ? devisionWidth / 2.0 : devisionWidth;
            posOffsetToCenter += maxDimensionFragment;
            var actPostion = new Vector3D(lightPointPosition);

            var xOffPostion = System.Math.Cos(cAngleInRad) * posOffsetToCenter;
            var yOffPostion = -System.Math.Sin(cAngleInRad) * posOffsetToCenter;

            // For a luminaire whose long side is Y, the x and y offsets are swapped.
            if (photometryDataInfo.IdxMaxDimension == PhotometryDataInfo.Dimension.X)
            {
                actPostion[0] += xOffPostion;
                actPostion[1] += yOffPostion;
            }
            else
            {
                actPostion[0] += yOffPostion;
                actPostion[1] += xOffPostion;
            }

            CalcGAngleAndDistance(actPostion, calcPoint, out var gAngleInRad, out var distanceLeoCalcPoint);

            var distCalcPointX = System.Math.Abs(calcPoint.X - actPostion.X);
            var offsetsToCalc = System.Math.Atan2(System.Math.Abs(actPostion.Y - lightPointPosition.Y), distCalcPointX);
            // Each sub-source gets its own azimuth correction, from its offset to the luminaire
            // position and its x distance to the point.
            var subCAngleInDeg = NormalizeAngle(offsetsToCalc.ToDegree() + cAngleInDeg);

            illuminance += PhotometryInverseSquareLaw(photometryDataInfo, distanceLeoCalcPoint, subCAngleInDeg, gAngleInRad, subLumFlux);
        }

        return illuminance;
    }

    /// <summary>
    /// The G-angle is measured from straight down: acos(height / distance). Calculation points are
    /// at z = 0, so the luminaire's Z is the vertical drop. Example: height 3 and distance 5 give
    /// acos(0.6), about 53.13 degrees.
    /// </summary>
    private void CalcGAngleAndDistance(
        Vector3D lightPointPosition,
        Vector3D calcPoint,
        out double gAngleInRad,
        out double distanceLeoCalcPoint)
    {
        var distance = calcPoint - lightPointPosition;
        distanceLeoCalcPoint = distance.GetLength();
        gAngleInRad = System.Math.Acos(lightPointPosition.Z / distanceLeoCalcPoint);
    }

    /// <summary>
    /// Both differences are taken as absolute values, so the result lies between 0 and pi/2.
    /// </summary>
    private double GetAzimuthOffsetInRad(Vector3D lightPointPosition, Vector3D calcPointPosition)
    {
        var distCalcPointX = System.Math.Abs(lightPointPosition.X - calcPointPosition.X);
        var offsetsToCalc = System.Math.Atan2(System.Math.Abs(lightPointPosition.Y - calcPointPosition.Y), distCalcPointX);

        return offsetsToCalc;
    }

    /// <summary>
    /// Brings the angle into [-360, 360]; negative angles stay negative. Example: 450 becomes 90
    /// and -400 becomes -40.
    /// </summary>
    private double NormalizeAngle(double angleInDeg)
    {
        while (angleInDeg > 360.0)
        {
            angleInDeg -= 360.0;
        }

        while (angleInDeg < -360.0)
        {
            angleInDeg += 360.0;
        }

        return angleInDeg;
    }

    /// <summary>
    /// Example: intensity 200 with flux 1000 at distance 5 and cos G = 0.6 gives 200 * 1000 / 1000
    /// / 25 * 0.6 = 4.8.
    /// </summary>
    private double PhotometryInverseSquareLaw(
        PhotometryDataInfo photometryDataInfo,
        double distanceLeoCalcPoint,
        double cAngleInDeg,
        double gAngleInRad,
        double luminaireFlux)
    {
        // energy = intensity / 1000 / (dist * dist) * cos (theta)
        return photometryDataInfo.PhotometryData.Calculations.GetIntensity(InterpolationType.Linear, cAngleInDeg, gAngleInRad.ToDegree(), true) * luminaireFlux / 1000.0
            / (distanceLeoCalcPoint * distanceLeoCalcPoint) * System.Math.Cos(gAngleInRad);
    }

    /// <summary>
    /// Fills the grid values in place. For each point, the unit direction to the luminaire gives
    /// the cosine against the Z axis, and the intensity is looked up in the luminaire frame; lux =
    /// intensity * factor * cos / distance squared.
    /// </summary>
    private void CreateIlluminanceGrid(
        ICalculationGrid grid,
        CoordSys3D leoCoordSys,
        ILightDistributionCalculator lightDistribution,
        double intensityFactor)
    {
        for (int i = 0; i < grid.Points.Length; i++)
        {
            Vector3D dif = leoCoordSys.Origin - grid.Points[i];
            var distToLeo = dif.GetLength();
            Vector3D normalizedDirection = Vector3D.Normalize(dif);

            double cosAmplitude = normalizedDirection * Vector3D.ZAxis / normalizedDirection.GetLength();
            double intensityValue = CalculateIntensityValue(normalizedDirection, lightDistribution, leoCoordSys, true);
            double lux = intensityValue * intensityFactor * cosAmplitude / (distToLeo * distToLeo);
            grid.Values[i] = lux;
        }
    }

    /// <summary>
    /// The direction is expressed in the luminaire frame. The C-angle comes from atan2(y, x),
    /// mapped into [0, 2*pi) when y is negative, and the G-angle is acos(-z), so z = -1 gives 0
    /// degrees and z = 1 gives 180 degrees.
    /// </summary>
    private double CalculateIntensityValue(Vector3D normalizedDirection, ILightDistributionCalculator calc, CoordSys3D leoCoordSys, bool considerRotation = true)
    {
        Vector3D usedDirection = normalizedDirection;
        if (considerRotation)
        {
            usedDirection = leoCoordSys.TransformIntoMyCoordSys(normalizedDirection);
        }

        double cAngle;
        if (usedDirection.Y < 0)
        {
            cAngle = System.Math.Atan2(usedDirection.Y, usedDirection.X);
            while (cAngle < 0)
            {
                cAngle += Constants.PI2;
            }
        }
        else
        {
            cAngle = System.Math.Atan2(usedDirection.Y, usedDirection.X);
        }

        // Rounding can push a unit component slightly past the domain of Acos.
        if ((usedDirection.Z < -1) || (usedDirection.Z > 1))
        {
            ClampZ(ref usedDirection);
        }

        double gAngle = System.Math.Acos(-usedDirection.Z);
        double localIntensityValue = calc.GetIntensity(InterpolationType.Linear, cAngle.ToDegree(), gAngle.ToDegree(), false);
        return localIntensityValue;
    }

    /// <summary>
    /// Callers pass only an out-of-range Z: values above 1 become 1 and values below -1 become -1.
    /// </summary>
    private static void ClampZ(ref Vector3D v)
    {
        if (v.Z > 1.0) 
        {
            v.Z = 1.0;
        }

        if (v.Z < 1.0) 
        {
            v.Z = -1.0;
        }
    }
}

/*
 * Computes unified glare rating tables by the tabular method for one luminaire photometry at a
 * chosen spacing-to-height ratio. GetUgrTableResults drives the work: it fills two mirrored grids
 * of per-luminaire glare terms, one crosswise and one endwise, from luminance and projected area.
 * It then sums rectangles of those grids per room size into uncorrected logarithmic values, and
 * caches both steps on the instance. On each call it applies reflection-dependent utilisation
 * corrections and flux scaling, and derives observer-position variations from sub-lattices of the
 * same grids. It also matches a 6×6 table built from the first six room sizes against the built-in
 * standard tables to find a best-fit index and offset, and returns everything in a new
 * UgrTableResults.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Landeno.PhotometrySuite.Analytics.CIE.Utilization;
using Landeno.PhotometrySuite.Analytics.DataInterface;
using Landeno.PhotometrySuite.Analytics.Public;
using Landeno.PhotometrySuite.Core.MathFunctions;
using Landeno.PhotometrySuite.Core.Public;

using static Landeno.PhotometrySuite.Core.MathFunctions.DoubleExtension;

namespace Landeno.PhotometrySuite.Analytics.CIE.GlareRating;

/// <summary>
/// Provides methods for calculating the Unified Glare Rating (UGR) according to CIE standards. This class encapsulates
/// the logic for evaluating glare in interior lighting environments based on luminance, distance, and configuration
/// parameters.
/// </summary>
/// <remarks>UgrCalculation uses the standard luminaire layout and distance factors of the tabular method and supports
/// either the standard or custom reflection combinations. Instances are not thread-safe and should not be shared across
/// threads. Typical usage involves instantiating the class with photometric data and calculation parameters, then
/// invoking GetUgrTableResults to obtain tabulated UGR results.</remarks>
internal class UgrCalculation : IUgrMethod
{
    /// <summary>
    /// Never assigned, so it holds the default value of its type. Only its count members are read,
    /// and they size every room and reflection loop and the result arrays.
    /// </summary>
    private static readonly UgrTableSize _ugrTableSize;
    /// <summary>
    /// Largest room dimension, in multiples of mounting height, found by the static constructor. It
    /// fixes how many rows and columns of luminaires the glare grids model.
    /// </summary>
    private static readonly int _maxDimension;

    /// <summary>
    /// Source of the flux code for utilisation factors and of the luminance calculations for every
    /// grid position.
    /// </summary>
    private readonly IPhotometryData _data;
    private readonly double _flux;
    private readonly double _height;
    /// <summary>
    /// _ld and _leo both come from the first light emitting object. _leo supplies luminance and
    /// projected areas, and _ld only the fallback flux.
    /// </summary>
    private readonly ILightDistribution _ld;
    private readonly ILightEmittingObject _leo;
    private readonly int _luminaireCount;
    /// <summary>
    /// Flattened _luminaireCount × _luminaireCount grid of glare terms. The row is the step along
    /// distanceX and the column is the lateral position, with the centre line between columns
    /// count/2 − 1 and count/2; the endwise grid below uses the same layout.
    /// </summary>
    private readonly double[] _luminancesForCrosswise;
    private readonly double[] _luminancesForEndwise;
    private readonly double _shr;
    /// <summary>
    /// Per-direction values before reflection correction, indexed roomSizeIdx × CountOfReflections
    /// + reflectionIdx. All reflection slots of one room size hold the same value.
    /// </summary>
    private readonly Dictionary<ViewDirection, double[]> _uncorrectedUgrValues;

    // Cache for projected areas to avoid repeated expensive calculations
    private readonly Dictionary<(double planeAngle, double verticalAngle), double> _projectedAreaCache;

    /// <summary>
    /// Set once the grids are filled. The grids depend only on constructor inputs, so later calls
    /// to GetUgrTableResults reuse them.
    /// </summary>
    private bool _luminancesCalculated;
    /// <summary>
    /// Set once the uncorrected values exist; they depend only on the grids, so they are computed
    /// once per instance.
    /// </summary>
    private bool _uncorrectedUgrCalculated;

    /// <summary>
    /// Runs after all static field initializers, so _defaultDimensions, declared further down, is
    /// already filled when it is read here.
    /// </summary>
    static UgrCalculation()
    {
        var maxDimension = 0d;
        // Scans both columns of the first CountOfDimensions rows and keeps the largest entry.
        for (var dimensionIdx = 0; dimensionIdx < _ugrTableSize.CountOfDimensions; dimensionIdx++)
        {
            if (_defaultDimensions[dimensionIdx, 0] > maxDimension)
            {
                maxDimension = _defaultDimensions[dimensionIdx, 0];
            }

            if (_defaultDimensions[dimensionIdx, 1] > maxDimension)
            {
                maxDimension = _defaultDimensions[dimensionIdx, 1];
            }
        }

        // The table holds whole numbers, so the cast loses nothing.
        _maxDimension = (int)maxDimension;
    }

    /// <summary>
    /// Initializes a new instance of the UgrCalculation class using the specified photometric data, spacing-to-height
    /// ratio, and optional height parameter to assess unified glare rating for the given lighting installation.
    /// </summary>
    /// <param name="data">The photometric data representing the luminaire's light distribution and characteristics.</param>
    /// <param name="shr">The spacing-to-height ratio used in the unified glare rating calculation.</param>
    /// <param name="flux">The luminous flux (in lumens) of the luminaire, or 0 to automatically obtain the total flux from the photometric
    /// data.</param>
    /// <param name="height">Optional. The mounting height of the luminaire above the observer's eye level, in meters. If not specified,
    /// a default value of 2 meters is used.</param>
    public UgrCalculation(
        IPhotometryData data,
        UgrShr shr,
        double flux,
        double height = 2d
    )
    {
        _data = data;
        // Only the first light emitting object is read, so the data needs at least one.
        _ld = data.ReadModel.Leos[0].Photometry.LightDistribution;
        _leo = data.ReadModel.Leos[0];

        // ShRLarge maps to a spacing of 1 × height; every other value maps to 0.25 × height.
        _shr = shr == UgrShr.ShRLarge
            ? 1d
            : .25d;

        _height = height;

        // A flux that IsZero falls back to the total flux of the light distribution. This value
        // becomes ReferenceFlux of each result and drives the flux correction terms.
        _flux = !flux.IsZero()
            ? flux
            : _ld.TotalFlux;

        // This is twice the number of spacings that fit into the largest room dimension, so the
        // grid is even and splits into two mirrored halves. For a maximum of 12 at height 2,
        // factor 0.25 gives floor(12/0.5)·2 = 48 and factor 1 gives floor(12/2)·2 = 12.
        _luminaireCount = Convert.ToInt32(Math.Floor(_maxDimension / (_shr * _height)) * 2d);

        // Both grids hold count² entries, and CalculateLuminanceValues writes every one of them,
        // with zero where a position is out of bounds.
        _luminancesForEndwise = new double[_luminaireCount * _luminaireCount];
        _luminancesForCrosswise = new double[_luminaireCount * _luminaireCount];

        // One slot per room size and reflection combination for each direction, filled by
        // CalculateUncorrectedUgrResults.
        _uncorrectedUgrValues = new Dictionary<ViewDirection, double[]>
        {
            { ViewDirection.Crosswise, new double[_ugrTableSize.CountOfUgrEntries] },
            { ViewDirection.Endwise, new double[_ugrTableSize.CountOfUgrEntries] }
        };

        // Pre-allocate cache with reasonable initial capacity
        _projectedAreaCache = new Dictionary<(double planeAngle, double verticalAngle), double>(_luminaireCount * _luminaireCount * 4);
    }

    /// <summary>
    /// Initializes a new instance of the UgrCalculation class using the specified photometric data, spacing-to-height
    /// ratio, flux, and reflection coefficients.
    /// </summary>
    /// <param name="data">The photometric data containing luminaire characteristics used for glare calculation.</param>
    /// <param name="shr">The spacing-to-height ratio used in the unified glare rating calculation.</param>
    /// <param name="flux">The luminous flux of the luminaire, in lumens, or 0 to use the total flux from the photometric data.</param>
    /// <param name="reflections">A two-dimensional array specifying the reflection coefficients for the ceiling, walls, and floor. Each row must
    /// contain three values corresponding to these surfaces.</param>
    /// <param name="height">The mounting height of the luminaire above the reference plane, in meters. Defaults to 2 meters if not specified.</param>
    public UgrCalculation(
        IPhotometryData data,
        UgrShr shr,
        double flux,
#pragma warning disable IDE0290 // Use primary constructor
        double[,] reflections,
#pragma warning restore IDE0290 // Use primary constructor
        double height = 2d
    ) : this(
        data,
        shr,
        flux,
        height
    ) => Reflections = reflections;

    /// <summary>
    /// Three spacing factors. CalculateStandardVariations produces one max/min pair per entry, so
    /// each Variations array needs twice this length.
    /// </summary>
    private static readonly double[] _defaultDistanceFactor = [1d, 1.5d, 2d];

    /// <summary>
    /// Room sizes as (x, y) in multiples of mounting height. The row index is the room index in the
    /// result arrays, and the y values of rows 0–5 (2, 3, 4, 6, 8, 12) are reused for
    /// standard-table matching.
    /// </summary>
    private static readonly int[,] _defaultDimensions =
    {
        { 2, 2 },
        { 2, 3 },
        { 2, 4 },
        { 2, 6 },
        { 2, 8 },
        { 2, 12 },
        { 4, 2 },
        { 4, 3 },
        { 4, 4 },
        { 4, 6 },
        { 4, 8 },
        { 4, 12 },
        { 8, 4 },
        { 8, 6 },
        { 8, 8 },
        { 8, 12 },
        { 12, 4 },
        { 12, 6 },
        { 12, 8 }
    };

    /// <summary>
    /// One row per combination, holding ceiling, walls and floor. The floor value (column 2) also
    /// enters the correction factor in CalculateCorrectedUgrResults.
    /// </summary>
    private static readonly double[,] _defaultReflections =
    {
        { 0.7d, 0.5d, 0.2d },
        { 0.7d, 0.3d, 0.2d },
        { 0.5d, 0.5d, 0.2d },
        { 0.5d, 0.3d, 0.2d },
        { 0.3d, 0.3d, 0.2d }
    };

    private const int CountOfStdTables = 16;

    /// <summary>
    /// Reference tables of 36 values each, read at index v × 6 + q to line up with the tables from
    /// CalculateCorrectionSummands. Matching subtracts them and removes a constant offset, so only
    /// their shape has to agree.
    /// </summary>
    private static readonly double[,] _standardTables =
    {
        {
            20d,
            20d,
            20d,
            20d,
            20d,
            20d,
            20d,
            20d,
            20d,
            20d,
            20d,
            20d,
            20d,
            20d,
            20d,
            20d,
            20d,
            20d,
            20d,
            20d,
            20d,
            20d,
            20d,
            20d,
            20d,
            20d,
            20d,
            20d,
            20d,
            20d,
            20d,
            20d,
            20d,
            20d,
            20d,
            20d
        },
        {
            19,
            19.4,
            19.5,
            19.5,
            19.5,
            19.5,
            19.3,
            19.7,
            19.9,
            19.9,
            19.9,
            19.9,
            19.4,
            19.8,
            19.9,
            20,
            20,
            20,
            19.4,
            19.8,
            19.9,
            20,
            20,
            20,
            19.4,
            19.8,
            19.9,
            20,
            20,
            20,
            19.4,
            19.8,
            19.9,
            20,
            20,
            20
        },
        {
            18,
            18.5,
            18.7,
            18.8,
            18.8,
            18.8,
            18.7,
            19.2,
            19.5,
            19.6,
            19.6,
            19.6,
            18.8,
            19.4,
            19.7,
            19.8,
            19.9,
            19.9,
            18.9,
            19.5,
            19.8,
            19.9,
            20,
            20,
            18.9,
            19.5,
            19.8,
            20,
            20,
            20,
            18.9,
            19.5,
            19.8,
            20,
            20,
            20
        },
        {
            17,
            17.6,
            17.9,
            18,
            18,
            18,
            17.9,
            18.6,
            18.9,
            19.1,
            19.1,
            19.2,
            18.2,
            18.9,
            19.3,
            19.5,
            19.6,
            19.6,
            18.4,
            19.1,
            19.5,
            19.8,
            19.8,
            19.9,
            18.4,
            19.1,
            19.6,
            19.8,
            19.9,
            19.9,
            18.5,
            19.2,
            19.6,
            19.9,
            19.9,
            20
        },
        {
            16,
            16.6,
            17,
            17.1,
            17.2,
            17.2,
            17.2,
            17.9,
            18.4,
            18.6,
            18.7,
            18.7,
            17.6,
            18.4,
            18.9,
            19.2,
            19.2,
            19.3,
            17.9,
            18.7,
            19.2,
            19.6,
            19.7,
            19.7,
            18,
            18.8,
            19.3,
            19.7,
            19.8,
            19.9,
            18,
            18.8,
            19.4,
            19.8,
            19.8,
            20
        },
        {
            15,
            15.7,
            16.1,
            16.3,
            16.3,
            16.3,
            16.5,
            17.3,
            17.8,
            18,
            18.1,
            18.2,
            17,
            17.8,
            18.4,
            18.8,
            18.9,
            18.9,
            17.4,
            18.3,
            18.9,
            19.3,
            19.5,
            19.6,
            17.5,
            18.4,
            19.1,
            19.5,
            19.7,
            19.8,
            17.6,
            18.5,
            19.2,
            19.6,
            19.8,
            20
        },
        {
            14,
            14.7,
            15.2,
            15.4,
            15.5,
            15.5,
            15.7,
            16.5,
            17.1,
            17.4,
            17.5,
            17.6,
            16.4,
            17.3,
            17.9,
            18.3,
            18.4,
            18.5,
            16.9,
            17.8,
            18.5,
            19,
            19.2,
            19.4,
            17.1,
            18,
            18.8,
            19.3,
            19.5,
            19.7,
            17.2,
            18.2,
            18.9,
            19.5,
            19.8,
            20
        },
        {
            13,
            13.8,
            14.3,
            14.6,
            14.6,
            14.6,
            14.9,
            15.8,
            16.4,
            16.8,
            16.9,
            17,
            15.7,
            16.7,
            17.4,
            17.8,
            18,
            18.1,
            16.4,
            17.4,
            18.2,
            18.7,
            19,
            19.1,
            16.6,
            17.7,
            18.5,
            19.1,
            19.4,
            19.6,
            16.8,
            17.9,
            18.7,
            19.4,
            19.7,
            20
        },
        {
            12,
            12.8,
            13.4,
            13.7,
            13.7,
            13.8,
            14.1,
            15,
            15.7,
            16.1,
            16.3,
            16.3,
            15,
            16,
            16.8,
            17.3,
            17.5,
            17.6,
            15.9,
            16.9,
            17.8,
            18.4,
            18.7,
            18.9,
            16.2,
            17.3,
            18.2,
            18.9,
            19.2,
            19.5,
            16.5,
            17.6,
            18.5,
            19.3,
            19.6,
            20
        },
        {
            11,
            11.9,
            12.5,
            12.8,
            12.9,
            12.9,
            13.3,
            14.3,
            15,
            15.4,
            15.6,
            15.7,
            14.4,
            15.4,
            16.2,
            16.8,
            17,
            17.1,
            15.3,
            16.4,
            17.3,
            18,
            18.4,
            18.6,
            15.8,
            16.9,
            17.8,
            18.6,
            19,
            19.3,
            16.1,
            17.3,
            18.3,
            19.1,
            19.6,
            20
        },
        {
            10,
            10.9,
            11.5,
            11.9,
            12,
            12,
            12.5,
            13.5,
            14.2,
            14.8,
            14.9,
            15,
            13.7,
            14.7,
            15.6,
            16.2,
            16.5,
            16.6,
            14.8,
            15.9,
            16.9,
            17.7,
            18,
            18.3,
            15.3,
            16.5,
            17.5,
            18.4,
            18.8,
            19.2,
            15.8,
            17,
            18.1,
            19,
            19.5,
            20
        },
        {
            9,
            9.9,
            10.6,
            11,
            11.1,
            11.1,
            11.6,
            12.7,
            13.5,
            14,
            14.2,
            14.3,
            12.9,
            14,
            14.9,
            15.6,
            15.9,
            16.1,
            14.2,
            15.4,
            16.4,
            17.2,
            17.6,
            18,
            14.9,
            16.1,
            17.1,
            18.1,
            18.5,
            19,
            15.5,
            16.7,
            17.8,
            18.9,
            19.4,
            20
        },
        {
            8,
            8.9,
            9.6,
            10.1,
            10.2,
            10.2,
            10.8,
            11.8,
            12.7,
            13.2,
            13.5,
            13.6,
            12.2,
            13.3,
            14.2,
            15,
            15.3,
            15.5,
            13.7,
            14.9,
            15.9,
            16.8,
            17.2,
            17.6,
            14.4,
            15.7,
            16.8,
            17.7,
            18.3,
            18.8,
            15.2,
            16.5,
            17.6,
            18.7,
            19.4,
            20
        },
        {
            11.9,
            13,
            13.6,
            14.1,
            14.3,
            14.4,
            13.4,
            14.7,
            15.4,
            16.1,
            16.5,
            16.7,
            14,
            15.4,
            16.2,
            17.1,
            17.5,
            17.9,
            14.4,
            15.9,
            16.8,
            17.9,
            18.4,
            19,
            14.6,
            16,
            17,
            18.1,
            18.8,
            19.5,
            14.7,
            16.2,
            17.1,
            18.4,
            19.1,
            20
        },
        {
            12.7,
            13.6,
            14.1,
            14.5,
            14.6,
            14.7,
            14.3,
            15.4,
            15.9,
            16.5,
            16.7,
            16.9,
            15,
            16.1,
            16.8,
            17.5,
            17.8,
            18,
            15.5,
            16.7,
            17.4,
            18.3,
            18.7,
            19.1,
            15.7,
            16.9,
            17.7,
            18.6,
            19.1,
            19.6,
            15.8,
            17.1,
            17.8,
            18.8,
            19.4,
            20
        }
    };

    /// <summary>
    /// Its length sets how many spacing variations CalculateStandardVariations computes.
    /// </summary>
    public double[] DistanceFactor => _defaultDistanceFactor;

    /// <summary>
    /// Every calculation step reads these rows, and their order fixes the room index in UgrValues.
    /// </summary>
    public int[,] Dimensions => _defaultDimensions;

    /// <summary>
    /// Gets the reflection combinations used for the UGR table.
    /// </summary>
    /// <value>A two-dimensional array of double values; each row holds the reflection factors of ceiling, walls and
    /// floor.</value>
    public double[,] Reflections { get; } = _defaultReflections;

    /// <summary>
    /// Computes the Unified Glare Rating (UGR) table for tabulated luminaires according to CIE 117-1995.
    /// </summary>
    /// <remarks>This method follows the tabular calculation procedure specified in CIE 117-1995. The results provide
    /// glare indices for all combinations of reflection and room size combinations.</remarks>
    /// <returns>An IUgrTableResults instance containing the calculated UGR values for each room size and reflection
    /// combination, as well as associated data such as variations, standard table indices and correction summands.</returns>
    public IUgrTableResults GetUgrTableResults()
    {
        // Each call builds a fresh result carrying the instance flux, while the grids and
        // uncorrected values below are reused.
        var results = new UgrTableResults(_flux);

        // Every later step reads the grids, so this has to run first.
        if (!_luminancesCalculated)
        {
            CalculateLuminanceValues();
            _luminancesCalculated = true;
        }

        // This step needs the grids and does not use reflections, so it is computed once after
        // them.
        if (!_uncorrectedUgrCalculated)
        {
            CalculateUncorrectedUgrResults();
            _uncorrectedUgrCalculated = true;
        }

        // Adds the reflection and flux corrections on top of the cached uncorrected values.
        CalculateCorrectedUgrResults(results);

        // This call and the next read only the grids and ReferenceFlux and write separate members
        // of results, so their order does not matter.
        CalculateStandardVariations(results);
        CalculateCorrectionSummands(results);

        return results;
    }

    /// <summary>
    /// Fills both grids with the glare term of each luminaire. Each row is computed for one lateral
    /// side and mirrored to the other by the choice of plane angle.
    /// </summary>
    private void CalculateLuminanceValues()
    {
        // Grid spacing in metres, for example 0.25 × 2 = 0.5.
        var diameterSize = _shr * _height;

        // Half the row width. Each gridIndY step writes one column on each side of the centre
        // line.
        var countOfDiameters = _luminaireCount / 2d;

        for (var gridIndY = 0; gridIndY < countOfDiameters; gridIndY++)
        {
            // The lateral offset starts at _shr and then grows by one spacing per step. For factor
            // 0.25 at height 2 this gives 0.25, 0.75, 1.25 and so on.
            var distanceY = _shr + gridIndY * diameterSize;
            for (var gridIndX = 0; gridIndX < _luminaireCount; gridIndX++)
            {
                var distanceX = _shr + gridIndX * diameterSize;

                // Same row, column count/2 + gridIndY, right of the centre. For a count of 48 and
                // gridIndY 0 this is column 24.
                var positiveYInd = (int)(_luminaireCount * gridIndX + (countOfDiameters + gridIndY));
                // The mirror column left of the centre; for gridIndY 0 it is column 23.
                var negativeYInd = (int)(_luminaireCount * gridIndX + (countOfDiameters - 1d - gridIndY));

                var inBounds = true;

                // PositionIdx.Get receives height over distanceX and distanceY over distanceX, and
                // clears inBounds for positions it does not cover. Those luminaires then
                // contribute zero.
                var positionIndex = PositionIdx.Get(_height / distanceX, distanceY / distanceX, ref inBounds);
                if (inBounds)
                {
                    // Squared eye-to-luminaire distance, which later divides the projected area to
                    // give the solid angle.
                    var squaredDistance = distanceX * distanceX + distanceY * distanceY + _height * _height;
                    // Angle from the vertical, taken from the horizontal distance over the height.
                    var verticalAngle = Math.Atan(Math.Sqrt(distanceX * distanceX + distanceY * distanceY) / _height).ToDegree();
                    // Plane angle of the lateral offset. distanceX starts at _shr, so it is never
                    // zero here.
                    var planeAngle = Math.Atan(distanceY / distanceX).ToDegree();
                    // In the crosswise view the right-hand luminaire is looked up at 360° − C and
                    // its mirror at C, so one geometry serves both sides.
                    var angle = 360d - planeAngle;

                    var luminance = GetDirectLuminance(angle, verticalAngle, squaredDistance, positionIndex);
                    _luminancesForCrosswise[positiveYInd] = luminance;

                    luminance = GetDirectLuminance(planeAngle, verticalAngle, squaredDistance, positionIndex);
                    _luminancesForCrosswise[negativeYInd] = luminance;

                    // The endwise view turns the plane by 90°: 90° − C on the right and 90° + C on
                    // the left. For C = 30° this gives 60° and 120°.
                    angle = 90d - planeAngle;
                    luminance = GetDirectLuminance(angle, verticalAngle, squaredDistance, positionIndex);
                    _luminancesForEndwise[positiveYInd] = luminance;

                    angle = 90d + planeAngle;
                    luminance = GetDirectLuminance(angle, verticalAngle, squaredDistance, positionIndex);
                    _luminancesForEndwise[negativeYInd] = luminance;
                }
                else
                {
                    // Out-of-range positions are set to zero so that the rectangle sums later can
                    // include them without a check.
                    _luminancesForEndwise[negativeYInd] = 0d;
                    _luminancesForEndwise[positiveYInd] = 0d;
                    _luminancesForCrosswise[negativeYInd] = 0d;
                    _luminancesForCrosswise[positiveYInd] = 0d;
                }
            }
        }
    }

    /// <summary>
    /// Builds 6×6 crosswise and endwise tables over six lateral and six viewing extents and matches
    /// each against the standard tables, storing the index and offset per direction.
    /// </summary>
    private void CalculateCorrectionSummands(UgrTableResults ugrResults)
    {
        var standardLuminanceTable = new double[36];
        var transverseLuminanceTable = new double[36];

        // Background term 1000/(s·H)² divided by 10π, the same as in
        // CalculateUncorrectedUgrResults. For a spacing of 0.5 m it is 4000/31.42 ≈ 127.3.
        var surfaceDivisor = 1d / Math.Pow(_shr * _height, 2d) * 1000d / (Math.PI * 10d);
        // Grid columns per metre of room; a room extent multiplied by this gives a column count.
        var diameterSize = 1d / (_shr * _height);
        double diameterSizeEndwise = diameterSize * 2;

        var halfLuminaries = _luminaireCount / 2;
        double logValue;
        int i;

        // This index picks Dimensions rows 0–5 and reads only their second value (2, 3, 4, 6, 8,
        // 12) as the lateral extent.
        for (var reflectionSettingIdx = 0; reflectionSettingIdx < 6; reflectionSettingIdx++)
        {
            // Columns per side, capped at half the grid. The bound stays fractional: at a spacing
            // of 2 m a size of 3 gives 1.5, and the loop still visits two columns.
            var darkenedDiameterX = Math.Min(Dimensions[reflectionSettingIdx, 1] * diameterSize, halfLuminaries);
            for (var roomSizeIdx = 0; roomSizeIdx < 6; roomSizeIdx++)
            {
                // Rows along the view use twice the factor and are capped at the full grid. A
                // spacing of 0.5 m and a size of 8 give 32 rows.
                var darkenedDiameterY = Math.Min(Dimensions[roomSizeIdx, 1] * diameterSizeEndwise, _luminaireCount);
                var tvLuminanceSum = 0d;
                var tqLuminanceSum = 0d;

                for (var i0 = 0; i0 < darkenedDiameterX; i0++)
                {
                    for (var i1 = 0; i1 < darkenedDiameterY; i1++)
                    {
                        // i0 walks outward from the centre line on both sides at once, matching
                        // the layout CalculateLuminanceValues writes.
                        var positiveYInd = _luminaireCount * i1 + halfLuminaries + i0;
                        var negativeYInd = _luminaireCount * i1 + (halfLuminaries - 1 - i0);

                        tvLuminanceSum += _luminancesForEndwise[negativeYInd] + _luminancesForEndwise[positiveYInd];
                        tqLuminanceSum += _luminancesForCrosswise[negativeYInd] + _luminancesForCrosswise[positiveYInd];
                    }
                }

                // A zero sum stays at zero so that no logarithm of zero is taken.
                if (!tvLuminanceSum.IsZero())
                {
                    // UGR form 8·log10(0.25 / Lb · Σ L²ω/p²), with surfaceDivisor as the
                    // background term.
                    logValue = tvLuminanceSum * 0.25d / surfaceDivisor;
                    tvLuminanceSum = 8d * Math.Log10(logValue);
                }

                if (!tqLuminanceSum.IsZero())
                {
                    logValue = tqLuminanceSum * 0.25 / surfaceDivisor;
                    tqLuminanceSum = 8d * Math.Log10(logValue);
                }

                // The room index runs along rows of six and the lateral index along columns, the
                // same v × 6 + q layout the standard tables use.
                i = roomSizeIdx * 6 + reflectionSettingIdx;
                transverseLuminanceTable[i] = tqLuminanceSum;
                standardLuminanceTable[i] = tvLuminanceSum;
            }
        }

        // The crosswise table is matched first. A direction without a match is stored as index −1
        // with summand 0, which UgrTableResults shows as "----".
        if (GetStdTableIndexAndCorrectionAddend(transverseLuminanceTable, out var stdTableIndex, out var correctionSummand))
        {
            // The fitted offset refers to the standard reference flux, so the log ratio of the
            // actual flux is added. At twice that flux this adds 8·log10 2 ≈ 2.41.
            correctionSummand += 8d * Math.Log10(ugrResults.ReferenceFlux / Std.ReferenceFlux);
            ugrResults.StdTableIndicies[ViewDirection.Crosswise] = stdTableIndex;
            ugrResults.CorrectionSummands[ViewDirection.Crosswise] = correctionSummand;
        }
        else
        {
            ugrResults.StdTableIndicies[ViewDirection.Crosswise] = -1;
            ugrResults.CorrectionSummands[ViewDirection.Crosswise] = 0d;
        }

        // The endwise table goes through the same match and flux adjustment.
        if (GetStdTableIndexAndCorrectionAddend(standardLuminanceTable, out stdTableIndex, out correctionSummand))
        {
            correctionSummand += 8d * Math.Log10(ugrResults.ReferenceFlux / Std.ReferenceFlux);
            ugrResults.StdTableIndicies[ViewDirection.Endwise] = stdTableIndex;
            ugrResults.CorrectionSummands[ViewDirection.Endwise] = correctionSummand;
        }
        else
        {
            ugrResults.StdTableIndicies[ViewDirection.Endwise] = -1;
            ugrResults.CorrectionSummands[ViewDirection.Endwise] = 0d;
        }
    }

    /// <summary>
    /// For each spacing factor, splits the grid into sub-lattices with a period of 4, 6 or 8 steps
    /// and sums each one. The spread of those sums is given as 8·log10 of the max and min over the
    /// mean.
    /// </summary>
    private void CalculateStandardVariations(UgrTableResults results)
    {
        for (var distanceVariety = 0; distanceVariety < DistanceFactor.Length; distanceVariety++)
        {
            // Gives periods of 4, 6 and 8 for the three spacing factors.
            var gridFactor = distanceVariety * 2 + 4;
            // For example, 48 columns / 4 = 12 repeats. The loops below stop one short, so each
            // offset sums 11 × 11 cells.
            var countOfGridPositions = _luminaireCount / gridFactor;
            // The number of offsets is gridFactor along rows times half of it across: 4 × 2 = 8, 6
            // × 3 = 18 and 8 × 4 = 32.
            var countOfSpots = gridFactor * (gridFactor / 2);
            var tqValues = new double[countOfSpots];
            var tvValues = new double[countOfSpots];

            for (var i = 0; i < countOfSpots; i++)
            {
                tqValues[i] = 0d;
                tvValues[i] = 0d;
            }

            var count = 0;
            for (var floorRow = 0; floorRow < gridFactor; floorRow++)
            {
                for (var spotRow = 0; spotRow < gridFactor / 2; spotRow++)
                {
                    for (var gridX = 0; gridX < countOfGridPositions - 1; gridX++)
                    {
                        for (var gridY = 0; gridY < countOfGridPositions - 1; gridY++)
                        {
                            // u steps across columns within the first half of each period and v
                            // along rows, then both jump by whole periods.
                            var u = spotRow + gridX * gridFactor;
                            var v = floorRow + gridY * gridFactor;

                            tqValues[count] += _luminancesForCrosswise[v * _luminaireCount + u];
                            tvValues[count] += _luminancesForEndwise[v * _luminaireCount + u];
                        }
                    }

                    // One slot per (floorRow, spotRow) offset, so count ends at countOfSpots.
                    count++;
                }
            }

            var maxTvValue = double.NegativeInfinity;
            var maxTqValue = double.NegativeInfinity;
            var minTvValue = double.PositiveInfinity;
            var minTqValue = double.PositiveInfinity;
            var meanTvValue = 0d;
            var meanTqValue = 0d;
            for (var i = 0; i < countOfSpots; i++)
            {
                meanTqValue += tqValues[i];
                if (tqValues[i] > maxTqValue)
                {
                    maxTqValue = tqValues[i];
                }

                if (tqValues[i] < minTqValue)
                {
                    minTqValue = tqValues[i];
                }

                meanTvValue += tvValues[i];
                if (tvValues[i] > maxTvValue)
                {
                    maxTvValue = tvValues[i];
                }

                if (tvValues[i] < minTvValue)
                {
                    minTvValue = tvValues[i];
                }
            }

            meanTqValue /= countOfSpots;
            meanTvValue /= countOfSpots;

            // Zero extremes are replaced by the smallest positive double so the logarithms below
            // stay finite. A direction that is all zero is caught by the mean check instead.
            if (maxTqValue.IsZero())
            {
                maxTqValue = double.Epsilon;
            }

            if (minTqValue.IsZero())
            {
                minTqValue = double.Epsilon;
            }

            if (maxTvValue.IsZero())
            {
                maxTvValue = double.Epsilon;
            }

            if (minTvValue.IsZero())
            {
                minTvValue = double.Epsilon;
            }

            // Slots 2d and 2d + 1 hold the max and min variation of spacing d, the pair
            // GetCorrectionSummandsForVariations reads.
            var collectionIndex = distanceVariety * 2;
            if (!meanTqValue.IsZero())
            {
                // For example, max/mean 1.2 gives +0.63 and min/mean 0.8 gives −0.78.
                results.Variations[ViewDirection.Crosswise][collectionIndex] = 8d * Math.Log10(maxTqValue / meanTqValue);
                results.Variations[ViewDirection.Crosswise][collectionIndex + 1] = 8d * Math.Log10(minTqValue / meanTqValue);
            }
            else
            {
                results.Variations[ViewDirection.Crosswise][collectionIndex] = 0d;
                results.Variations[ViewDirection.Crosswise][collectionIndex + 1] = 0d;
            }

            if (!meanTvValue.IsZero())
            {
                results.Variations[ViewDirection.Endwise][collectionIndex] = 8d * Math.Log10(maxTvValue / meanTvValue);
                results.Variations[ViewDirection.Endwise][collectionIndex + 1] = 8d * Math.Log10(minTvValue / meanTvValue);
            }
            else
            {
                results.Variations[ViewDirection.Endwise][collectionIndex] = 0d;
                results.Variations[ViewDirection.Endwise][collectionIndex + 1] = 0d;
            }
        }
    }

    /// <summary>
    /// Turns the cached uncorrected values into table values by subtracting a reflection-dependent
    /// term and adding the flux ratio.
    /// </summary>
    private void CalculateCorrectedUgrResults(UgrTableResults results)
    {
        // The utilisation model is built from the flux code of the same data, so the corrections
        // follow this luminaire's distribution.
        var uf = new UtilizationFactor(Module.CreateCieCalculator().GetFluxCode(_data, 0d));
        for (var ind = 0; ind < _ugrTableSize.CountOfDimensions; ind++)
        {
            var width = Dimensions[ind, 0] * _height;
            var length = Dimensions[ind, 1] * _height;
            // Room index k = x·y / ((x + y)·H). For 4H × 8H this is 32/12 ≈ 2.67 whatever H is.
            var roomIndex = width * length / (width + length) / _height;

            for (var refInd = 0; refInd < _ugrTableSize.CountOfReflections; refInd++)
            {
                // The third output is taken with the real ceiling, wall and floor reflections.
                uf.CalculateUtilizationFactors(
                    0d,
                    roomIndex,
                    Reflections[refInd, 0],
                    Reflections[refInd, 1],
                    Reflections[refInd, 2],
                    out _,
                    out _,
                    out var ucc
                );

                // The same room with all reflections zero gives the reference value u0.
                uf.CalculateUtilizationFactors(
                    0d,
                    roomIndex,
                    0d,
                    0d,
                    0d,
                    out _,
                    out _,
                    out var u0
                );

                // The factor is 5·(1 + floor reflectance)·ucc − 5·u0. Its 8·log10 is subtracted,
                // so a factor above 1 lowers the rating.
                var correctionFactor = 5d * (1d + Reflections[refInd, 2]) * ucc - 5d * u0;
                // Same index layout as _uncorrectedUgrValues.
                var colInd = ind * _ugrTableSize.CountOfReflections + refInd;

                results.UgrValues[ViewDirection.Endwise][colInd] =
                    _uncorrectedUgrValues[ViewDirection.Endwise][colInd] - 8d * Math.Log10(correctionFactor);

                results.UgrValues[ViewDirection.Crosswise][colInd] =
                    _uncorrectedUgrValues[ViewDirection.Crosswise][colInd] - 8d * Math.Log10(correctionFactor);

                // Luminances were taken at the standard reference flux, so both directions shift
                // by 8·log10 of the actual flux over that reference.
                results.UgrValues[ViewDirection.Endwise][colInd] += 8d * Math.Log10(results.ReferenceFlux / Std.ReferenceFlux);
                results.UgrValues[ViewDirection.Crosswise][colInd] += 8d * Math.Log10(results.ReferenceFlux / Std.ReferenceFlux);
            }
        }
    }

    /// <summary>
    /// Sums each room's rectangle of grid terms per direction and converts the sum to the
    /// logarithmic UGR form; reflections are not used here.
    /// </summary>
    private void CalculateUncorrectedUgrResults()
    {
        // For spacing 1 × 2 m this is 0.25 × 1000 / 31.42 ≈ 7.96.
        var surfaceDivisor = 1d / Math.Pow(_shr * _height, 2d) * 1000d / (Math.PI * 10d);
        var diameterSizeX = 1d / (_shr * _height);
        var diameterSizeY = diameterSizeX * 2;

        var halfLuminaries = _luminaireCount / 2;

        for (var roomSizeIdx = 0; roomSizeIdx < _ugrTableSize.CountOfDimensions; roomSizeIdx++)
        {
            // Columns per side, truncated to whole columns and not capped. x = 4 at a spacing of
            // 0.5 m gives 8 on each side, 16 in total.
            var darkenedDiameterX = (int)(Dimensions[roomSizeIdx, 0] * diameterSizeX);
            // Rows along the view use the doubled factor, truncated and capped at the grid; y = 12
            // at a spacing of 0.5 m gives 48.
            var darkenedDiameterY = Math.Min((int)(Dimensions[roomSizeIdx, 1] * diameterSizeY), _luminaireCount);
            var v = 0d;
            var q = 0d;

            for (var i0 = 0; i0 < darkenedDiameterX; i0++)
            {
                for (var i1 = 0; i1 < darkenedDiameterY; i1++)
                {
                    var positiveYInd = _luminaireCount * i1 + halfLuminaries + i0;
                    var negativeYInd = _luminaireCount * i1 + (halfLuminaries - 1 - i0);

                    v += _luminancesForEndwise[negativeYInd] + _luminancesForEndwise[positiveYInd];
                    q += _luminancesForCrosswise[negativeYInd] + _luminancesForCrosswise[positiveYInd];
                }
            }

            if (!v.IsZero())
            {
                // For example, a sum equal to surfaceDivisor gives 8·log10(0.25) ≈ −4.8.
                var logValue = v * 0.25d / surfaceDivisor;
                v = 8d * Math.Log10(logValue);
            }

            if (!q.IsZero())
            {
                var logValue = q * 0.25d / surfaceDivisor;
                q = 8d * Math.Log10(logValue);
            }

            // The same value goes into every reflection slot, and CalculateCorrectedUgrResults
            // makes them differ.
            for (var reflectionIdx = 0; reflectionIdx < _ugrTableSize.CountOfReflections; reflectionIdx++)
            {
                var i = roomSizeIdx * _ugrTableSize.CountOfReflections + reflectionIdx;
                _uncorrectedUgrValues[ViewDirection.Crosswise][i] = q;
                _uncorrectedUgrValues[ViewDirection.Endwise][i] = v;
            }
        }
    }

    /// <summary>
    /// Compares a table with one standard table. The offset is the midpoint of the smallest and
    /// largest difference and the error is half their spread: differences from −0.4 to 1.0 give an
    /// offset of 0.3 and an error of 0.7.
    /// </summary>
    private void CalculateError(double[] table, int stdTableIndex, out double correctionFactor, out double error)
    {
        var minDiff = double.PositiveInfinity;
        var maxDiff = double.NegativeInfinity;

        for (var v = 0; v < 6; v++)
        {
            for (var q = 0; q < 6; q++)
            {
                var valueIdx = v * 6 + q;
                var diff = table[valueIdx] - _standardTables[stdTableIndex, valueIdx];
                if (diff > maxDiff)
                {
                    maxDiff = diff;
                }

                if (diff < minDiff)
                {
                    minDiff = diff;
                }
            }
        }

        correctionFactor = (minDiff + maxDiff) / 2d;
        error = Math.Abs((maxDiff - minDiff) / 2d);
    }

    /// <summary>
    /// Finds the standard table whose shape fits best after an offset. Returns false if the table
    /// spans too much or if no fit is within 1.
    /// </summary>
    private bool GetStdTableIndexAndCorrectionAddend(
        double[] table,
        out int stdTableIdx,
        out double correctionSummand
    )
    {
        var rangeMin = double.PositiveInfinity;
        var rangeMax = double.NegativeInfinity;
        stdTableIdx = 0;

        for (var v = 0; v < 6; v++)
        {
            for (var q = 0; q < 6; q++)
            {
                // stdTableIdx also serves as the flat loop index here, so on the early return
                // below it is left at 35. Callers read it only when true is returned.
                stdTableIdx = v * 6 + q;
                if (table[stdTableIdx] > rangeMax)
                {
                    rangeMax = table[stdTableIdx];
                }

                if (table[stdTableIdx] < rangeMin)
                {
                    rangeMin = table[stdTableIdx];
                }
            }
        }

        correctionSummand = 0d;
        // The check uses the floor of the spread, so 14.9 still passes and 15.0 fails.
        if (Math.Floor(Math.Abs(rangeMax - rangeMin)) > 14d)
        {
            return false;
        }

        var minimalError = double.PositiveInfinity;

        // Tries every row of _standardTables; the strict comparison keeps the earlier table on
        // ties.
        for (var v = 0; v < _standardTables.GetLength(0); v++)
        {
            CalculateError(table, v, out var correctionFactor, out var error);
            if (error < minimalError)
            {
                stdTableIdx = v;
                correctionSummand = correctionFactor;
                minimalError = error;
            }
        }

        // Accepted only if every difference lies within less than 1 of the offset. On false the
        // out values still hold the best candidate.
        return minimalError < 1d;
    }

    /// <summary>
    /// Gets the luminance value for a direct view of the current object from the specified angular and distance
    /// parameters.
    /// </summary>
    /// <param name="planeAngle">The plane angle, in degrees, of the viewing direction.</param>
    /// <param name="verticalAngle">The angle, in degrees, between the vertical axis and the viewing direction.</param>
    /// <param name="squaredDistance">The squared distance between the viewer and the object.</param>
    /// <param name="positionIndex">The position index of the object relative to the viewer.</param>
    /// <returns>The calculated luminance value for the specified direct view parameters.</returns>
    private double GetDirectLuminance(
        double planeAngle,
        double verticalAngle,
        double squaredDistance,
        double positionIndex
    )
    {
        // Luminance at the standard reference flux for the given plane and vertical angle, with
        // linear interpolation; it is squared in the result.
        var radius = _data.Calculations.GetLuminance(
            _leo,
            InterpolationType.Linear,
            planeAngle,
            verticalAngle,
            Std.ReferenceFlux
        );

        // Use cached projected area if available
        var cacheKey = (planeAngle, verticalAngle);
        // The key is the exact angle pair, so only identical doubles find an earlier entry.
        if (!_projectedAreaCache.TryGetValue(cacheKey, out var projectedArea))
        {
            // The projected area is divided by 1,000,000 before use.
            projectedArea = _leo.GetProjectedArea(
                planeAngle,
                verticalAngle
            ) / 1_000_000.0;
            _projectedAreaCache[cacheKey] = projectedArea;
        }

        // The solid angle is approximated as projected area over squared distance.
        var squaredTerm = projectedArea / squaredDistance;

        // Returns L²·ω / p², the term each luminaire adds to the UGR sum. A zero positionIndex
        // would divide by zero.
        return radius * radius * squaredTerm / (positionIndex * positionIndex);
    }
}

/*
 * Validates a room, a luminaire arrangement and either photometry data or flux-code luminaires,
 * then computes illuminance grids and sensor layouts from them. Each illuminance method wraps
 * every luminaire source in a UtilizationLeo, using the mounting height from
 * Arrangement.GetLeoHeight. It then runs an ArrangementCalculator either over the arrangement as
 * given or toward a target illuminance. The sensor methods either reuse a suggestion result or
 * take caller-given illuminance values, and place sensors through SensorArrangementCalculator.
 * Failures are returned as FluentResults failures and pass through Map without running the
 * calculation.
 */
using Landeno.PhotometrySuite.Core.MathFunctions;
using Landeno.PhotometrySuite.Analytics.CIE.Utilization.Sensors;
using Landeno.PhotometrySuite.Analytics.Public;
using Landeno.PhotometrySuite.Analytics.Public.Sensors;
using Landeno.PhotometrySuite.Core.Public;
using FluentResults;

namespace Landeno.PhotometrySuite.Analytics.CIE.Utilization;

internal class UtilizationCalculator : IUtilizationCalculator
{
    /// <summary>
    /// Flux-code luminaires from the FluxCodeLeo constructors; when this list is non-empty, the
    /// calculation methods use it instead of LightDistributions.
    /// </summary>
    private readonly List<FluxCodeLeo> _fcLeos = new();

    public UtilizationCalculator(IRoom room, IFieldArrangement arrangement, IPhotometryData data)
    {
        if (room == null)
        {
            throw new ArgumentNullException(nameof(room));
        }

        if (data == null)
        {
            throw new ArgumentNullException(nameof(data));
        }

        if (arrangement == null)
        {
            throw new ArgumentNullException(nameof(arrangement));
        }

        // The summed integrated flux must be usable as a divisor later. double.Equals treats NaN
        // as equal to NaN, so a NaN sum is rejected here along with an exact zero.
        var totalFlux = data.Calculations.IntegratedFluxes.Sum;
        if (totalFlux.Equals(0) || totalFlux.Equals(double.NaN))
        {
            throw new ArgumentException("Luminous flux is zero! Not possible to run a calculation.");
        }

        Room = new Room(room);
        Arrangement = arrangement;
        LightDistributions = new List<IPhotometryData> { data };
    }

    public UtilizationCalculator(IRoom room, IFieldArrangement arrangement, IPhotometryData data, ISensorFieldArrangement sensorFieldArrangement)
        : this(room, arrangement, data)
    {
        SensorFieldArrangement = sensorFieldArrangement;
    }

    /// <summary>
    /// Unlike the single-data constructor, this one stores the room as passed and requires at least
    /// one distribution; an empty list throws ArgumentOutOfRangeException.
    /// </summary>
    public UtilizationCalculator(IRoom room, IFieldArrangement arrangement, IList<IPhotometryData> data)
    {
        if (room == null)
        {
            throw new ArgumentNullException(nameof(room));
        }

        if (!data.Any())
        {
            throw new ArgumentOutOfRangeException(nameof(data));
        }

        if (arrangement == null)
        {
            throw new ArgumentNullException(nameof(arrangement));
        }

        // Every distribution is checked, so a single zero-flux or NaN-flux entry anywhere in the
        // list rejects the whole set.
        foreach (var pd in data)
        {
            var totalFlux = pd.Calculations.IntegratedFluxes.Sum;
            if (totalFlux.Equals(0) || totalFlux.Equals(double.NaN))
            {
                throw new ArgumentException("Luminous flux is zero! Not possible to run a calculation.");
            }
        }

        Room = room;
        Arrangement = arrangement;
        LightDistributions = data;
    }

    public UtilizationCalculator(IRoom room, IFieldArrangement arrangement, IList<IPhotometryData> data, ISensorFieldArrangement sensorFieldArrangement)
        : this(room, arrangement, data)
    {
        SensorFieldArrangement = sensorFieldArrangement;
    }
    
    /// <summary>
    /// Flux-code luminaires carry their own flux and flux code, so no photometry check is done;
    /// LightDistributions is left unassigned on this path.
    /// </summary>
    public UtilizationCalculator(IRoom room, IFieldArrangement arrangement, IList<FluxCodeLeo> fcLeos)
    {
        if (!fcLeos.Any())
        {
            throw new ArgumentOutOfRangeException(nameof(fcLeos));
        }

        Room = room ?? throw new ArgumentNullException(nameof(room));
        Arrangement = arrangement ?? throw new ArgumentNullException(nameof(arrangement));
        _fcLeos.AddRange(fcLeos);
    }

    public UtilizationCalculator(IRoom room, IFieldArrangement arrangement, IList<FluxCodeLeo> fcLeos, ISensorFieldArrangement sensorFieldArrangement)
        : this(room, arrangement, fcLeos)
    {
        SensorFieldArrangement = sensorFieldArrangement;
    }

    public IRoom Room { get; }

    public IFieldArrangement Arrangement { get; }

    public ISensorFieldArrangement? SensorFieldArrangement { get; }

    public IList<IPhotometryData> LightDistributions
    {
        get;
    }

    /// <summary>
    /// Invalid input returns a failed Result instead of throwing; a maintenance factor of 0 or less
    /// is rejected before any height lookup.
    /// </summary>
    public Result<IUtilizationGridResult> GetIlluminanceForExistingArrangement(double maintenanceFactor)
    {
        if (maintenanceFactor <= 0)
        {
            return Result.Fail("Maintenance factor should not be negative or zero.");
        }

        // Flux-code luminaires take precedence over light distributions, so only one of the two
        // sources is ever calculated.
        if (_fcLeos.Any())
        {
            // GetLeoHeight yields a Result; Map runs the lambda only on success, so a height
            // failure is returned unchanged.
            return Arrangement.GetLeoHeight(Room.Height, _fcLeos)
                .Map(res =>
                {
                    var utilLeos = _fcLeos.Select(fcLeo => new UtilizationLeo(maintenanceFactor, res, fcLeo)).ToList();
                    var calculator = new ArrangementCalculator(Room, Arrangement, utilLeos);
                    calculator.RunForArrangement();
                    return (IUtilizationGridResult)new UtilizationGridResult(Arrangement, calculator.GetResults());
                });
        }

        return Arrangement.GetLeoHeight(Room.Height, LightDistributions)
            .Map(res =>
            {
                // Only the first Leo of each read model supplies the photometry and total flux, so
                // one UtilizationLeo is built per distribution.
                var utilLeos = LightDistributions.Select(ld => new UtilizationLeo(maintenanceFactor, ld.ReadModel.Leos[0].Photometry!.TotalFlux, res, ld.ReadModel.Leos[0].Photometry!)).ToList();
                var calculator = new ArrangementCalculator(Room, Arrangement, utilLeos);
                calculator.RunForArrangement();
                return (IUtilizationGridResult)new UtilizationGridResult(Arrangement, calculator.GetResults());
            });
    }

    /// <summary>
    /// Same flow as GetIlluminanceForExistingArrangement, except RunForSuggestion searches toward
    /// targetIlluminance; both the target and the maintenance factor must be above zero.
    /// </summary>
    public Result<IUtilizationGridResult> GetSuggestedArrangementForIlluminance(double targetIlluminance, double maintenanceFactor)
    {
        if (targetIlluminance <= 0)
        {
            return Result.Fail("Target illuminance should not be negative or zero.");
        }

        if (maintenanceFactor <= 0)
        {
            return Result.Fail("Maintenance factor should not be negative or zero.");
        }

        if (_fcLeos.Any())
        {
            return Arrangement.GetLeoHeight(Room.Height, _fcLeos)
                .Map(res =>
                {
                    var utilLeos = _fcLeos.Select(fcLeo => new UtilizationLeo(maintenanceFactor, res, fcLeo)).ToList();
                    var calculator = new ArrangementCalculator(Room, Arrangement, utilLeos);
                    calculator.RunForSuggestion(targetIlluminance);
                    return (IUtilizationGridResult)new UtilizationGridResult(Arrangement, calculator.GetResults());
                });
        }

        return Arrangement.GetLeoHeight(Room.Height, LightDistributions)
            .Map(res =>
            {
                var utilLeos = LightDistributions.Select(ld => new UtilizationLeo(maintenanceFactor, ld.ReadModel.Leos[0].Photometry!.TotalFlux, res, ld.ReadModel.Leos[0].Photometry!)).ToList();
                var calculator = new ArrangementCalculator(Room, Arrangement, utilLeos);
                calculator.RunForSuggestion(targetIlluminance);
                return (IUtilizationGridResult)new UtilizationGridResult(Arrangement, calculator.GetResults());
            });
    }

    /// <summary>
    /// No illuminance is computed here: the caller's values are copied into the result, and only
    /// the sensor field is calculated, for givenArrangement rather than Arrangement.
    /// </summary>
    public Result<IUtilizationGridResult> GetSensorDetectionAreaForExistingArrangement(IFieldArrangement givenArrangement, double illuminance, double maintenance)
    {
        var result = new IlluminanceResultPair { MaintenanceValue = maintenance, NewValue = illuminance };
        var sensorModels = SensorArrangementCalculator.SuggestSensorCountAndCalculateSensorField(Room, givenArrangement, SensorFieldArrangement);
        return new UtilizationGridResult(givenArrangement, result, sensorModels);
    }

    /// <summary>
    /// Builds on GetSuggestedArrangementForIlluminance; a failed suggestion passes through Map, and
    /// on success the sensors are sized for the suggested arrangement.
    /// </summary>
    public Result<IUtilizationGridResult> GetSuggestedArrangementForIlluminanceAndSensorDetectionArea(double targetIlluminance, double maintenanceFactor)
    {
        var suggestedArrangement = GetSuggestedArrangementForIlluminance(targetIlluminance, maintenanceFactor);
        return suggestedArrangement.Map(res =>
        {
            var result = new IlluminanceResultPair
                { MaintenanceValue = res.IlluminanceMaintenanceValue, NewValue = res.IlluminanceNewValue };
            var sensorModels = SensorArrangementCalculator.SuggestSensorCountAndCalculateSensorField(Room, res.Arrangement, SensorFieldArrangement);
            return (IUtilizationGridResult)new UtilizationGridResult(res.Arrangement, result, sensorModels);
        });
    }

    /// <summary>
    /// Like the previous method, but CalculateSensorField uses the caller's sensor counts per width
    /// and length instead of suggesting a count.
    /// </summary>
    public Result<IUtilizationGridResult> GetSuggestedArrangementForIlluminanceAndFixedSensorCount(double targetIlluminance, double maintenanceFactor, int sensorCountInWidth, int sensorCountInLength)
    {
        var suggestedArrangement = GetSuggestedArrangementForIlluminance(targetIlluminance, maintenanceFactor);
        return suggestedArrangement.Map(res =>
        {
            var result = new IlluminanceResultPair
                { MaintenanceValue = res.IlluminanceMaintenanceValue, NewValue = res.IlluminanceNewValue };
            var sensorModels = SensorArrangementCalculator.CalculateSensorField(Room, res.Arrangement, SensorFieldArrangement, sensorCountInWidth, sensorCountInLength);
            return (IUtilizationGridResult)new UtilizationGridResult(res.Arrangement, result, sensorModels);
        });
    }

    public Result<IUtilizationGridResult> GetSensorDetectionAreaForExistingArrangementAndFixedSensorCount(IFieldArrangement givenArrangement, double illuminance, double maintenance, int sensorCountInWidth, int sensorCountInLength)
    {
        var result = new IlluminanceResultPair { MaintenanceValue = maintenance, NewValue = illuminance };
        var sensorModels = SensorArrangementCalculator.CalculateSensorField(Room, givenArrangement, SensorFieldArrangement, sensorCountInWidth, sensorCountInLength);
        return new UtilizationGridResult(givenArrangement, result, sensorModels);
    }

    /// <summary>
    /// Checks the arrangement's lowest X and Y positions against half the luminaire extent.
    /// Example: width 0.6, length 1.2, rotation 90 swaps these to lengthX 1.2 and lengthY 0.6. With
    /// min X 0.5, 0.5 − 0.3 = 0.2 passes; with min Y 0.4, 0.4 − 0.6 &lt; 0 fails, so XandY returns
    /// false.
    /// </summary>
    public bool DoesArrangementFitInRoom(IRoom room, IFieldArrangement arrangement, Border border = Border.XandY)
    {
        var lengthX = arrangement.LuminaireWidth;
        var lengthY = arrangement.LuminaireLength;
        // A width of zero is read as a luminaire with equal sides, so the length is used in both
        // directions.
        if (arrangement.LuminaireWidth.Equals(0))
        {
            lengthX = lengthY;
        }

        // Only an exact 90° rotation swaps the extents; any other angle keeps the unrotated sizes.
        if (arrangement.LuminaireRotationInDegree.Equals(90))
        {
            (lengthY, lengthX) = (lengthX, lengthY);
        }

        var posX = arrangement.LuminairePositions.Min(p => p.Position.X);
        var posY = arrangement.LuminairePositions.Min(p => p.Position.Y);
        bool doesFit;

        switch (border)
        {
            case Border.Xonly:
                doesFit = DoesArrangementFitImpl(posX, lengthY);
                break;
            case Border.Yonly:
                doesFit = DoesArrangementFitImpl(posY, lengthX);
                break;
            case Border.XandY:
            default:
                doesFit = DoesArrangementFitImpl(posX, lengthY) && DoesArrangementFitImpl(posY, lengthX);
                break;
        }

        return doesFit;
    }

    /// <summary>
    /// True when the luminaire's near edge, its centre minus half its length, is at or beyond zero.
    /// </summary>
    private static bool DoesArrangementFitImpl(double pos, double length)
    {
        var halfLength = length / 2.0;
        return pos - halfLength >= 0;
    }

}

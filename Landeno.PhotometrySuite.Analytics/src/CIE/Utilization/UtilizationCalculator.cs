/*
 * Runs the CIE utilization calculation for a room and a luminaire field arrangement. It either
 * checks an existing arrangement or suggests one for a target illuminance, and can add a sensor
 * field. Luminaire input is fixed at construction as photometry data (one or many) or flux-code
 * luminaires; the calculation methods check the flux-code list first and otherwise use the
 * photometry list. Each calculation asks the arrangement for a mounting height, wraps every
 * luminaire in a UtilizationLeo with the maintenance factor, runs an ArrangementCalculator and
 * pairs its results with the arrangement. The sensor methods rerun one of those two calculations
 * and rebuild the result with a sensor field added.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using Landeno.PhotometrySuite.Analytics.Abstractions;
using Landeno.PhotometrySuite.Analytics.Abstractions.Sensors;
using Landeno.PhotometrySuite.Analytics.CIE.Utilization.Sensors;
using Landeno.PhotometrySuite.Core.Interfaces;
using FluentResults;

namespace Landeno.PhotometrySuite.Analytics.CIE.Utilization;

/// <summary>
/// Every constructor rejects a null room, a null arrangement and an empty luminaire list; each
/// sensor overload chains to its matching base constructor and then sets SensorFieldArrangement,
/// which otherwise stays null.
/// </summary>
public class UtilizationCalculator : IUtilizationCalculator
{
    /// <summary>
    /// Filled only by the flux-code constructors; when it is non-empty the calculation methods take
    /// the flux-code path and never read LightDistributions.
    /// </summary>
    private readonly List<FluxCodeLeo> _fcLeos = [];

    public UtilizationCalculator(
        IRoom room,
        IFieldArrangement arrangement,
        IPhotometryData data)
    {
        if (room is null)
        {
            throw new ArgumentNullException(nameof(room));
        }

        if (data is null)
        {
            throw new ArgumentNullException(nameof(data));
        }

        if (arrangement is null)
        {
            throw new ArgumentNullException(nameof(arrangement));
        }

        // A summed integrated flux of zero or NaN is refused before any property is set;
        // double.Equals treats NaN as equal to NaN, so the second test does catch it, which a ==
        // comparison would not.
        var sum = data.Calculations.IntegratedFluxes.Sum;
        if (sum.Equals(0) || sum.Equals(double.NaN))
        {
            throw new ArgumentException("Luminous flux is zero! Not possible to run a calculation.");
        }

        // Only this constructor wraps the room in a new Room; the list constructor stores the
        // given instance as is.
        Room = new Room(room);

        Arrangement = arrangement;

        // always at least one element (sent via ctor)
        LightDistributions = new List<IPhotometryData> { data };
    }

    public UtilizationCalculator(
        IRoom room,
        IFieldArrangement arrangement,
        IPhotometryData data,
        ISensorFieldArrangement sensorFieldArrangement) : this(room, arrangement, data)
        => SensorFieldArrangement = sensorFieldArrangement;

    public UtilizationCalculator(
        IRoom room,
        IFieldArrangement arrangement,
        IList<IPhotometryData> data)
    {
        if (room is null)
        {
            throw new ArgumentNullException(nameof(room));
        }

        // An empty list is rejected with ArgumentOutOfRangeException, and this test runs before
        // the arrangement null check.
        if (!data.Any())
        {
            throw new ArgumentOutOfRangeException(nameof(data));
        }

        if (arrangement is null)
        {
            throw new ArgumentNullException(nameof(arrangement));
        }

        // Every distribution is checked, so a single one with zero or NaN total flux rejects the
        // whole list.
        foreach (var pd in data)
        {
            var sum = pd.Calculations.IntegratedFluxes.Sum;
            if (sum.Equals(0) || sum.Equals(double.NaN))
            {
                throw new ArgumentException("Luminous flux is zero! Not possible to run a calculation.");
            }
        }

        Room = room;

        Arrangement = arrangement;

        // The caller's list is stored by reference, so later changes to it reach the calculations.
        LightDistributions = data;
    }

    public UtilizationCalculator(
        IRoom room,
        IFieldArrangement arrangement,
        IList<IPhotometryData> data,
        ISensorFieldArrangement sensorFieldArrangement) : this(room, arrangement, data)
        => SensorFieldArrangement = sensorFieldArrangement;

    public UtilizationCalculator(
        IRoom room,
        IFieldArrangement arrangement,
        IList<FluxCodeLeo> fcLeos)
    {
        // Emptiness is checked before the null checks on room and arrangement; the list is copied
        // into _fcLeos, and LightDistributions is left null on this path.
        if (!fcLeos.Any())
        {
            throw new ArgumentOutOfRangeException(nameof(fcLeos));
        }

        Room = room ?? throw new ArgumentNullException(nameof(room));
        Arrangement = arrangement ?? throw new ArgumentNullException(nameof(arrangement));
        _fcLeos.AddRange(fcLeos);
    }

    public UtilizationCalculator(
        IRoom room,
        IFieldArrangement arrangement,
        IList<FluxCodeLeo> fcLeos,
        ISensorFieldArrangement sensorFieldArrangement) : this(room, arrangement, fcLeos)
        => SensorFieldArrangement = sensorFieldArrangement;

    public IRoom Room { get; }

    public IFieldArrangement Arrangement { get; }

    public ISensorFieldArrangement SensorFieldArrangement { get; }
    
    public IList<IPhotometryData> LightDistributions { get; }
    /// <summary>
    /// Computes new and maintained illuminance for the arrangement as given. A non-positive
    /// maintenance factor returns a failed Result rather than throwing. If GetLeoHeight fails, Map
    /// is skipped and that failure is returned; otherwise its value is the height every
    /// UtilizationLeo is built with.
    /// </summary>
    public Result<IUtilizationGridResult> GetIlluminanceForExistingArrangement(double maintenanceFactor)
    {
        if (maintenanceFactor <= 0)
        {
            return Result.Fail("Maintenance factor should not be negative or zero.");
        }

        // The flux-code path builds each UtilizationLeo straight from its flux code and flux, with
        // no light distribution.
        if (_fcLeos.Any())
        {
            return Arrangement
                .GetLeoHeight(Room.Height, _fcLeos)
                .Map(res =>
                {
                    var list = _fcLeos.Select(fcLeo =>
                    {
                        return new UtilizationLeo(
                            maintenanceFactor,
                            res,
                            fcLeo
                        );
                    })
                        .ToList();

                    var arrCalculator = new ArrangementCalculator(Room, Arrangement, list);

                    arrCalculator.RunForArrangement();

                    // The cast makes the lambda return IUtilizationGridResult, so Map yields
                    // Result<IUtilizationGridResult> and matches the method's return type;
                    // Result<T> does not convert between element types.
                    return (IUtilizationGridResult)new UtilizationGridResult(
                        Arrangement,
                        arrCalculator.GetResults());
                });
        }


        // Photometry path: each distribution contributes only its first LEO's total flux and light
        // distribution, read from ReadModel.Leos[0].
        return Arrangement.GetLeoHeight(Room.Height, LightDistributions).Map(res =>
        {
            var list = LightDistributions.Select(ld =>
            {
                return new UtilizationLeo(
                    maintenanceFactor,
                    ld.ReadModel.Leos[0].Photometry.TotalFlux,
                    res,
                    ld.ReadModel.Leos[0].Photometry.LightDistribution
                );
            });

            // ToList forces the lazy Select once, so each UtilizationLeo, and the CIE flux
            // calculation in its constructor, is created exactly once before the calculator runs.
            var arrCalculator = new ArrangementCalculator(Room, Arrangement, list.ToList());

            arrCalculator.RunForArrangement();

            return (IUtilizationGridResult)new UtilizationGridResult(
                Arrangement,
                arrCalculator.GetResults());
        });
    }
    /// <summary>
    /// Same flow as GetIlluminanceForExistingArrangement, except that the calculator runs
    /// RunForSuggestion with the target. The target is validated before the maintenance factor, so
    /// when both are invalid the target message is returned.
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
            return Arrangement
                .GetLeoHeight(Room.Height, _fcLeos)
                .Map(res =>
                {
                    var list = _fcLeos.Select(fcLeo =>
                    {
                        return new UtilizationLeo(
                            maintenanceFactor,
                            res,
                            fcLeo
                        );
                    })
                        .ToList();

                    var arrCalculator = new ArrangementCalculator(Room, Arrangement, list);

                    arrCalculator.RunForSuggestion(targetIlluminance);

                    return (IUtilizationGridResult)new UtilizationGridResult(
                        Arrangement,
                        arrCalculator.GetResults());
                });
        }


        // Same first-LEO selection as in the existing-arrangement path.
        return Arrangement.GetLeoHeight(Room.Height, LightDistributions).Map(res =>
        {
            var list = LightDistributions.Select(ld =>
            {
                return new UtilizationLeo(
                    maintenanceFactor,
                    ld.ReadModel.Leos[0].Photometry.TotalFlux,
                    res,
                    ld.ReadModel.Leos[0].Photometry.LightDistribution
                );
            });

            var arrCalculator = new ArrangementCalculator(Room, Arrangement, list.ToList());

            arrCalculator.RunForSuggestion(targetIlluminance);

            return (IUtilizationGridResult)new UtilizationGridResult(
                Arrangement,
                arrCalculator.GetResults());
        });
    }

    // usage of sensors for given arrangement
    public Result<IUtilizationGridResult> GetSensorDetectionAreaForExistingArrangement(
        IFieldArrangement givenArrangement,
        double maintenance)
        => GetIlluminanceForExistingArrangement(maintenance)
            .Map(res =>
        {
            // The illuminance values are copied from the first result into a new one that adds a
            // sensor field. That field is computed for givenArrangement, while the returned
            // arrangement is the one from the illuminance result; a failed Result skips this step
            // and is passed on.
            return (IUtilizationGridResult)new UtilizationGridResult(
                res.Arrangement,
                new IlluminanceResultPair
                {
                    MaintenanceValue = res.IlluminanceMaintenanceValue,
                    NewValue = res.IlluminanceNewValue
                },
                SensorArrangementCalculator.SuggestSensorCountAndCalculateSensorField(
                    Room,
                    givenArrangement,
                    SensorFieldArrangement));
        });

    // usage of sensors for suggested arrangement
    public Result<IUtilizationGridResult> GetSuggestedArrangementForIlluminanceAndSensorDetectionArea(
        double targetIlluminance,
        double maintenanceFactor)
        => GetSuggestedArrangementForIlluminance(targetIlluminance, maintenanceFactor)
            .Map(res =>
        {
            // Here the sensor field is computed for res.Arrangement, the arrangement carried by
            // the suggestion result.
            return (IUtilizationGridResult)new UtilizationGridResult(
                res.Arrangement,
                new IlluminanceResultPair
                {
                    MaintenanceValue = res.IlluminanceMaintenanceValue,
                    NewValue = res.IlluminanceNewValue
                },
                SensorArrangementCalculator.SuggestSensorCountAndCalculateSensorField(
                    Room,
                    res.Arrangement,
                    SensorFieldArrangement));
        });

    // usage of sensors for suggested arrangement and fixed number of sensors
    public Result<IUtilizationGridResult> GetSuggestedArrangementForIlluminanceAndFixedSensorCount(
        double targetIlluminance,
        double maintenanceFactor,
        int sensorCountInWidth,
        int sensorCountInLength)
        => GetSuggestedArrangementForIlluminance(targetIlluminance, maintenanceFactor)
            .Map(res =>
        {
            // The sensor counts are passed length first, then width, the reverse of this method's
            // parameter order.
            return (IUtilizationGridResult)new UtilizationGridResult(
                res.Arrangement,
                new IlluminanceResultPair
                {
                    MaintenanceValue = res.IlluminanceMaintenanceValue,
                    NewValue = res.IlluminanceNewValue
                },
                SensorArrangementCalculator.CalculateSensorField(
                    Room,
                    res.Arrangement,
                    SensorFieldArrangement,
                    sensorCountInLength,
                    sensorCountInWidth));
        });

    // usage of sensors for GIVEN arrangement and fixed number of sensors
    public Result<IUtilizationGridResult> GetSensorDetectionAreaForExistingArrangementAndFixedSensorCount(
        IFieldArrangement givenArrangement,
        double maintenance,
        int sensorCountInWidth,
        int sensorCountInLength)
        => GetIlluminanceForExistingArrangement(maintenance)
            .Map(res =>
        {
            // As in the fixed-count suggestion method, the counts go to CalculateSensorField
            // length first, but the field is computed for givenArrangement.
            return (IUtilizationGridResult)new UtilizationGridResult(
                res.Arrangement,
                new IlluminanceResultPair
                {
                    MaintenanceValue = res.IlluminanceMaintenanceValue,
                    NewValue = res.IlluminanceNewValue
                },
                SensorArrangementCalculator.CalculateSensorField(
                    Room,
                    givenArrangement,
                    SensorFieldArrangement,
                    sensorCountInLength,
                    sensorCountInWidth));
        });

    /// <summary>
    /// Tests whether the luminaire footprints reach below the zero coordinate on the axes chosen by
    /// border: Start tests X against luminaire length, End tests Y against width, and any other
    /// value tests both. Only the smallest X and Y positions are tested, and an arrangement with no
    /// positions makes Min throw InvalidOperationException.
    /// </summary>
    public bool DoesArrangementFitInRoom(IRoom room, IFieldArrangement arrangement, Border border = Border.Both)
    {
        // Luminaries could be spread wider than the area they light up.
        // Use luminaire length and width to measure if it fits the room
        double arrLuminaireWidth = arrangement.LuminaireWidth;
        double arrLuminaireLength = arrangement.LuminaireLength;

        // A width of zero is treated as a square luminaire of the given length.
        if (arrangement.LuminaireWidth.Equals(0))
        {
            arrLuminaireWidth = arrLuminaireLength;
        }

        // Only an exact 90 degree rotation swaps length and width; any other angle keeps the
        // unrotated sizes.
        if (arrangement.LuminaireRotationInDegree.Equals(90))
        {
            (arrLuminaireLength, arrLuminaireWidth) = (arrLuminaireWidth, arrLuminaireLength);
        }

        var minLengthPos = arrangement.LuminairePositions.Min(p => p.Position.X);
        var minWidthPos = arrangement.LuminairePositions.Min(p => p.Position.Y);

        bool ret = border switch
        {
            Border.Start => DoesArrangementFitImpl(minLengthPos, arrLuminaireLength),
            Border.End => DoesArrangementFitImpl(minWidthPos, arrLuminaireWidth),
            _ => DoesArrangementFitImpl(minLengthPos, arrLuminaireLength) &&
                 DoesArrangementFitImpl(minWidthPos, arrLuminaireWidth),
        };

        return ret;
    }

    /// <summary>
    /// Treating pos as the centre, this is true when half the size does not reach below zero. For
    /// example, pos 0.5 and length 1.2 give 0.5 - 0.6 = -0.1 and fail, while pos 0.6 fits exactly.
    /// </summary>
    private static bool DoesArrangementFitImpl(double pos, double length)
    {
        var halfOfLength = length / 2;

        return pos - halfOfLength >= 0;
    }

}

/*
 * Computes new and maintained average workplane illuminance for a luminaire arrangement, and can
 * search for the luminaire count that reaches a target. The constructor subscribes to the room's
 * recalculation event, which clears the cached flag. RunForArrangement or RunForSuggestion fill
 * the cached results, and GetResults returns them or recomputes them with the stored count. Every
 * path first clamps luminaire heights into the room, then lays out positions, then sums
 * per-luminaire contributions from UtilizationCalcMethod.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Landeno.PhotometrySuite.Analytics.Public;
using Landeno.PhotometrySuite.Core.Infrastructure;
using Landeno.PhotometrySuite.Core.MathFunctions;
using System.Diagnostics;

namespace Landeno.PhotometrySuite.Analytics.CIE.Utilization
{
    /// <summary>
    /// NewValue uses the unmaintained fluxes, and MaintenanceValue uses fluxes already multiplied
    /// by the maintenance factor.
    /// </summary>
    [DebuggerStepThrough]
    public struct IlluminanceResultPair
    {
        public double NewValue;
        public double MaintenanceValue;

        public override string ToString()
        {
            return $"E(new) = {NewValue}, E(maint.) = {MaintenanceValue}";
        }
    }

    internal class ArrangementCalculator
    {
        private readonly IArrangement _arrangement;
        private readonly IRoom _room;
        /// <summary>
        /// Later code reads _leos[0] for height and maintenance factor, so the filtered list needs
        /// at least one entry.
        /// </summary>
        private readonly List<UtilizationLeo> _leos = [];

        /// <summary>
        /// Set only when the maintained result exceeds 1 lx; cleared whenever the room reports a
        /// change.
        /// </summary>
        private bool _isSceneCalculated;
        private double _lxMaintenanceResult;
        private double _lxNewResult;
        private int _requiredLuminaires;

        public ArrangementCalculator(IRoom room, IArrangement arrangement, List<UtilizationLeo> leos)
        {
            _room = room;
            _arrangement = arrangement;
            _room.NeedToBeRecalculated += Room_NeedToBeRecalculated;
            _isSceneCalculated = false;

            // The effective floor cavity reflectance is written into the room before any
            // calculation when the room opts in.
            if (room.UseRhoEffectiveForWorkplane)
                room.SetReflectionWorkplane(UtilizationCalcMethod.GetEffectiveFloorCavityReflectance(room));


            // The emptiness check runs before filtering, so a list whose entries all lack data
            // passes it.
            if(!leos.Any())
                throw new ArgumentOutOfRangeException(nameof(leos));

            _leos.Clear();
            _leos.AddRange(leos.Where(l => l.LightDistribution != null || l.FluxCodeLeo    != null));
        }

        private void Room_NeedToBeRecalculated(object sender, ValueEventArgs<bool> e)
        {
            _isSceneCalculated = false;
        }

        public void RunForArrangement()
        {
            CorrectLeoHeightsIfNecessary(_room, _leos);
            _arrangement.Move(_room.Origin);

            // A single arrangement only records a count of 1 and computes nothing, so the cache
            // flag stays false and GetResults does the calculation.
            if (_arrangement is SingleArrangement)
            {
                _requiredLuminaires = 1;
                return;
            }

            // The arrangement's current LuminaireCount is the request, so it must be set
            // beforehand, for example through SetArrangementParameters.
            _arrangement.CalculatePositions(_arrangement.LuminaireCount, true);
            // All positions take the first entry's height.
            _arrangement.SetLeoHeight(_leos[0].Height);


            _requiredLuminaires = _arrangement.LuminaireCount;
            _lxNewResult = GetAvgIlluminanceOnWp(_room, _arrangement, _leos, IlluminanceCalculationType.New, _requiredLuminaires);
            _lxMaintenanceResult = GetAvgIlluminanceOnWp(_room, _arrangement, _leos, IlluminanceCalculationType.Maintenance, _requiredLuminaires);
            // A result of 1 lx or less is not cached, so GetResults recomputes it on every call.
            if (_lxMaintenanceResult > 1)
                _isSceneCalculated = true;
        }


        // If results were calculated previously (IsSceneCalculated = true) - then return it.
        // Otherwise try to calculate new ones.
        public IlluminanceResultPair GetResults()
        {
            if (_isSceneCalculated)
                return new IlluminanceResultPair {NewValue = _lxNewResult, MaintenanceValue = _lxMaintenanceResult};

            CorrectLeoHeightsIfNecessary(_room, _leos);
            _arrangement.CalculatePositions(_requiredLuminaires, true);
            _arrangement.SetLeoHeight(_leos[0].Height);

            double newR = GetAvgIlluminanceOnWp(_room, _arrangement, _leos, IlluminanceCalculationType.New, _requiredLuminaires);
            double maintR = GetAvgIlluminanceOnWp(_room, _arrangement, _leos, IlluminanceCalculationType.Maintenance, _requiredLuminaires);

            // A negative value from either calculation zeroes both values.
            if (newR < 0 || maintR < 0)
                    return new IlluminanceResultPair { NewValue = 0, MaintenanceValue = 0 };

            return new IlluminanceResultPair {NewValue = newR, MaintenanceValue = maintR};
        }

        public override string ToString()
        {
            return $"# {_requiredLuminaires}, E(new) {_lxNewResult}[lx], E(maint.) {_lxMaintenanceResult}[lx]";
        }

        private static double GetAvgIlluminanceOnWp(IRoom room, IArrangement arrangement, IList<UtilizationLeo> leos, IlluminanceCalculationType calcType, int luminaireCount)
        {
            double result = 0;
            for (int i = 0; i < leos.Count; i++)
            {
                // This changes shared room state; after the loop the room keeps the last entry's
                // height.
                room.SetSuspensionHeight(leos[i].Height);
                var fluxes = calcType == IlluminanceCalculationType.New
                    ? leos[i].FluxesNew
                    : leos[i].FluxesMultipliedWithMf;


                var directIlluminance = UtilizationCalcMethod.GetDirectFluxOnWorkplane(room, arrangement, fluxes, luminaireCount);

                // With zero room height only direct flux counts, divided by area (lm/m² = lx).
                // Otherwise the inter-reflected total is chosen by whether the suspension ratio is
                // zero.
                if (room.Height.IsZero())
                {
                    result += directIlluminance / room.Area;
                }
                else if (room.GetSuspensionRatio().IsZero())
                {
                    result += UtilizationCalcMethod.GetTotalFluxOnWpWhenSuspensionIsZero(room, fluxes, directIlluminance, luminaireCount);
                }
                else
                {
                    result += UtilizationCalcMethod.GetTotalFluxOnWpWhenSuspensionIsNotZero(room, fluxes, directIlluminance, luminaireCount);
                }
            }
            return result;
        }

        private static void CorrectLeoHeightsIfNecessary(IRoom room, IList<UtilizationLeo> leos)
        {
            foreach (var leo in leos)
            {
                // Heights are clamped to room height − 0.01 through 0.01, and values within 0.01
                // of a bound move too; in a 3.0 room, 2.995 becomes 2.99 and −1 becomes 0.01.
                if (leo.Height > room.Height || leo.Height.IsEqual(room.Height, 0.01))
                    leo.Height = room.Height - 0.01;

                if (leo.Height < 0 || leo.Height.IsEqual(0, 0.01))
                    leo.Height = 0.01;
            }
        }

        private static int GetCountOfMaxPossibleLuminaires(IRoom room, IArrangement arrangement)
        {
            // For example, a 20 m² room and a 1.44 m² luminaire give ceiling(13.9) = 14; the
            // minimum is 1.
            int countOfLuminaires = Convert.ToInt32(Math.Ceiling(room.Area / arrangement.LuminaireArea));
            if (countOfLuminaires <= 0)
                countOfLuminaires = 1;

            return countOfLuminaires;
        }

        private static int GetCountOfRequiredLuminaires(IRoom room, double targetAvgIlluminance, double totalLuminousFlux)
        {
            // Lumen-method estimate: 500 lx × 20 m² / 4000 lm = 2.5, rounded up to 3.
            int countOfLuminaires = (int)Math.Ceiling(targetAvgIlluminance * room.Area / totalLuminousFlux);
            if (countOfLuminaires <= 0) countOfLuminaires = 1;
            return countOfLuminaires;
        }

        public void RunForSuggestion(double targetAvgIlluminance)
        {
            CorrectLeoHeightsIfNecessary(_room, _leos);
            _arrangement.Move(_room.Origin);

            if (_arrangement is SingleArrangement)
            {
                _requiredLuminaires = 1;
                return;
            }

            // Illuminance already in the room is subtracted so the search only covers the
            // remainder.
            targetAvgIlluminance -= _room.ExisitingIlluminanceMaintenance;
            double mFactor = _leos[0].MaintenanceFactor;
            double luminousFlux = GetTotalFluxForLuminairePrototype(_leos);
            // Zero flux or a zero maintenance factor gives one luminaire and a 0 maintained
            // result, which is never cached.
            if (luminousFlux.IsZero() || mFactor.IsZero())
            {
                _requiredLuminaires = 1;
                _lxMaintenanceResult = 0;
            }
            else
            {
                // Only Fc4 of the summed maintained zonal fluxes reaches the search.
                var fluxForZones = GetZonalFluxesForLuminairePrototype(IlluminanceCalculationType.Maintenance, _leos);
                _lxMaintenanceResult = GetOptimalArrangementAndAvgIlluminance(IlluminanceCalculationType.Maintenance, targetAvgIlluminance,
                    luminousFlux, fluxForZones.Fc4);
            }

            // Positions are laid out again with the final count because the search may have laid
            // out a different count last.
            _arrangement.CalculatePositions(_requiredLuminaires, true);
            _arrangement.SetLeoHeight(_leos[0].Height);

            _lxNewResult = GetAvgIlluminanceOnWp(_room, _arrangement, _leos, IlluminanceCalculationType.New, _requiredLuminaires);
            if (_lxMaintenanceResult > 1)
            {
                _isSceneCalculated = true;
            }
        }

        /// <summary>
        /// Starts from the lumen-method estimate and on each pass lays out positions and computes
        /// the average. Below the target it scales the count up with a ceiling, and above it scales
        /// down with a floor. It stops once the direction reverses, when a count exceeds the room
        /// or arrangement maximum, or when the laid-out count repeats. Example: target 500, three
        /// luminaires giving 400 lx leads to ceiling(3.75) = 4; if four give 530 lx, it stops with
        /// four.
        /// </summary>
        private double GetOptimalArrangementAndAvgIlluminance(IlluminanceCalculationType calcType, double targetAvgIlluminance, double totalLuminousFlux,
            double upperHemisphereFlux)
        {
            _requiredLuminaires = 0;
            bool isUp = false;
            bool isDown = false;
            bool isOptimalArrangementFound = false;
            double avgIlluminanceOnWp = 0;

            int countOfLuminaires = GetCountOfRequiredLuminaires(_room, targetAvgIlluminance, totalLuminousFlux);
            int countOfMaxPossibleLuminaires = GetCountOfMaxPossibleLuminaires(_room, _arrangement);

            // avoid possible cycles
            const int cMaxCycleLimit = 100;
            var currentCycle = 0;

            do
            {
                if (currentCycle > cMaxCycleLimit)
                {
                    // More than 100 passes returns 0 and leaves _requiredLuminaires at the last
                    // count tried.
                    return 0; //the optimal arrangement is not found, returning 0
                }

                // Returns the previous pass's average, which is 0 on the first pass.
                if (countOfLuminaires > countOfMaxPossibleLuminaires || countOfLuminaires > _arrangement.MaxLuminaireCount)
                    return avgIlluminanceOnWp;

                int countOfTruelyCalculatedLuminaires = _arrangement.CalculatePositions(countOfLuminaires, false);
                // The same laid-out count as the last pass means no progress, so the last average
                // stands.
                if (_requiredLuminaires == countOfTruelyCalculatedLuminaires)
                    return avgIlluminanceOnWp;

                _requiredLuminaires = countOfTruelyCalculatedLuminaires;
                avgIlluminanceOnWp = GetAvgIlluminanceOnWp(_room, _arrangement, _leos, calcType, _requiredLuminaires);

                if (avgIlluminanceOnWp < 0)
                    return 0;

                if (double.IsNaN(avgIlluminanceOnWp))
                    return avgIlluminanceOnWp;

                // With no Fc4 flux and zero room height, the first computed average is accepted as
                // is.
                if (upperHemisphereFlux.IsZero() && _room.Height.IsZero())
                    return avgIlluminanceOnWp;

                if (avgIlluminanceOnWp <= targetAvgIlluminance)
                {
                    if (!isDown)
                    {
                        // The ratio scales the clamped count the arrangement actually laid out,
                        // not the requested one.
                        countOfLuminaires = (int)Math.Ceiling(targetAvgIlluminance / avgIlluminanceOnWp *  _arrangement.LuminaireCount);
                        isUp = true;
                    }
                    else
                    {
                        isOptimalArrangementFound = true;
                        // After stepping down below the target, one luminaire is added back and
                        // the search stops without checking the target again.
                        countOfLuminaires += 1;
                        _requiredLuminaires = _arrangement.CalculatePositions(countOfLuminaires, false);
                        avgIlluminanceOnWp = GetAvgIlluminanceOnWp(_room, _arrangement, _leos, calcType, _requiredLuminaires);
                    }
                }
                else if (!isUp)
                {
                    if (countOfLuminaires == 1)
                    {
                        // One luminaire is the minimum, so a result above the target is accepted.
                        isOptimalArrangementFound = true; // 1 lum (min count), but there is too bright
                    }
                    else
                    {
                        // Floor keeps the step-down at or below the proportional count, with a
                        // minimum of 1.
                        countOfLuminaires = (int)Math.Floor(targetAvgIlluminance / avgIlluminanceOnWp * _arrangement.LuminaireCount);
                        if (countOfLuminaires < 1)
                            countOfLuminaires = 1;
                        isDown = true;
                    }
                }
                else
                {
                    // Moved up earlier and now above the target, so the current count is final.
                    isOptimalArrangementFound = true;
                }

                currentCycle++;

            }
            while (!isOptimalArrangementFound);

            return avgIlluminanceOnWp;
        }

        private double GetTotalFluxForLuminairePrototype(IList<UtilizationLeo> leos)
        {
            // Sums each entry's total flux, treating all entries as one combined luminaire.
            return leos.Sum(leo => leo.TotalLuminousFlux);
        }

        /// <summary>
        /// Each zonal flux is summed over all entries, taken from maintained or new fluxes
        /// according to calcType.
        /// </summary>
        private CieFluxes GetZonalFluxesForLuminairePrototype(IlluminanceCalculationType calcType, IList<UtilizationLeo> leos)
        {
            if (calcType == IlluminanceCalculationType.Maintenance)
            {
                return new CieFluxes
                {
                    Fc = leos.Sum(leo => leo.FluxesMultipliedWithMf.Fc),
                    Fc1 = leos.Sum(leo => leo.FluxesMultipliedWithMf.Fc1),
                    Fc2 = leos.Sum(leo => leo.FluxesMultipliedWithMf.Fc2),
                    Fc3 = leos.Sum(leo => leo.FluxesMultipliedWithMf.Fc3),
                    Fc4 = leos.Sum(leo => leo.FluxesMultipliedWithMf.Fc4)
                };
            }


            return new CieFluxes
            {
                Fc = leos.Sum(leo => leo.FluxesNew.Fc),
                Fc1 = leos.Sum(leo => leo.FluxesNew.Fc1),
                Fc2 = leos.Sum(leo => leo.FluxesNew.Fc2),
                Fc3 = leos.Sum(leo => leo.FluxesNew.Fc3),
                Fc4 = leos.Sum(leo => leo.FluxesNew.Fc4)
            };
        }
    }
}

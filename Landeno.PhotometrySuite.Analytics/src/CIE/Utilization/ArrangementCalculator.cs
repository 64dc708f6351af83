/*
 * Computes average workplane illuminance, both initial and maintained, for a luminaire arrangement
 * in a room from a list of UtilizationLeo entries. RunForArrangement evaluates the arrangement's
 * current luminaire count, while RunForSuggestion searches for a count that reaches a target
 * illuminance. Both store the count and results in shared fields. GetResults returns those stored
 * values while _isSceneCalculated is set, and otherwise repositions and recomputes from the stored
 * count. The room's NeedToBeRecalculated event clears that flag, so later GetResults calls
 * recompute.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using Landeno.PhotometrySuite.Analytics.Abstractions;
using Landeno.PhotometrySuite.Core.MathFunctions;

namespace Landeno.PhotometrySuite.Analytics.CIE.Utilization
{
    /// <summary>
    /// DebuggerStepThrough makes the debugger step over this type's members; the pair carries the
    /// initial and maintained illuminance.
    /// </summary>
    [DebuggerStepThrough]
    public struct IlluminanceResultPair
    {
        public double NewValue;

        public double MaintenanceValue;

        public override string ToString()
        {
            return String.Format("E(new) = {0}, E(maint.) = {1}", NewValue, MaintenanceValue);
        }
    }

    internal class ArrangementCalculator
    {
        private readonly IArrangement _arrangement;
        private readonly IRoom _room;
        private readonly List<UtilizationLeo> _leos = new List<UtilizationLeo>();

        /// <summary>
        /// Set only when a run produced a maintained result above 1 lx; cleared by the room event.
        /// </summary>
        private bool _isSceneCalculated;
        private double _lxMaintenanceResult;
        private double _lxNewResult;
        /// <summary>
        /// Luminaire count from the last run, reused by GetResults and ToString.
        /// </summary>
        private int _requiredLuminaires;

        public ArrangementCalculator(IRoom room, IArrangement arrangement, List<UtilizationLeo> leos)
        {
            _room = room;
            _arrangement = arrangement;
            _room.NeedToBeRecalculated += Room_NeedToBeRecalculated;
            _isSceneCalculated = false;
            // The room's workplane reflectance is overwritten before the leos check, so it changes
            // even when the constructor then throws.
            if (room.UseRhoEffectiveForWorkplane)
            {
                var effectiveFc = UtilizationCalcMethod.GetEffectiveFloorCavityReflectance(room);
                room.SetReflectionWorkplane(effectiveFc);
            }

            if (!leos.Any())
            {
                throw new ArgumentOutOfRangeException("leos");
            }
            _leos.Clear();
            // Keeps only entries with a light distribution or a flux code, so the stored list can
            // be shorter than the input.
            _leos.AddRange(leos.Where(l => l.LightDistribution != null || l.FluxCodeLeo != null));
        }

        void Room_NeedToBeRecalculated(object sender, Core.Infrastructure.ValueEventArgs<bool> e)
        {
            // Clears the cache flag whatever value the event carries.
            _isSceneCalculated = false;
        }

        /// <summary>
        /// FOR LUMINAIRE ARRANGEMENTS
        /// performs calculation of E with the given arrangement parameters
        /// </summary>
        public void RunForArrangement()
        {
            CorrectLeoHeightsIfNecessary(_room, _leos);
            _arrangement.Move(_room.Origin);
            // A single arrangement returns with a count of 1 and no stored results, so GetResults
            // computes them later.
            if (_arrangement is SingleArrangement)
            {
                _requiredLuminaires = 1;
                return;
            }
            // Recomputes positions for the count already set on the arrangement; all positions
            // then take the first leo's height.
            _arrangement.CalculatePositions(_arrangement.LuminaireCount, isArrangementGiven: true);
            _arrangement.SetLeoHeight(_leos.First().Height);
            _requiredLuminaires = _arrangement.LuminaireCount;
            _lxMaintenanceResult = GetAvgIlluminanceOnWp(_room, _arrangement, _leos, IlluminanceCalculationType.Maintenance, _requiredLuminaires);
            _lxNewResult = GetAvgIlluminanceOnWp(_room, _arrangement, _leos, IlluminanceCalculationType.New, _requiredLuminaires);
            // Results of 1 lx or less are not cached, so GetResults recalculates them.
            if (_lxMaintenanceResult > 1.0)
            {
                _isSceneCalculated = true;
            }
        }

        /// <summary>
        /// Gets the illuminance result
        /// If the calculation was made with RunForArrangement() return values are calculated without arrangement positions calculation.
        /// If not, arrangement positions will be calculated before making calculation (RunForMinimumRequiredLuminaires() case)
        /// </summary>
        /// <returns>Avarage luminiance on Workplane in [lux]</returns>
        public IlluminanceResultPair GetResults()
        {
            if (_isSceneCalculated)
            {
                return new IlluminanceResultPair { NewValue = _lxNewResult, MaintenanceValue = _lxMaintenanceResult };
            }

            // Recomputed values are returned but not stored, and the flag stays false, so each
            // call repeats the work.
            CorrectLeoHeightsIfNecessary(_room, _leos);
            _arrangement.CalculatePositions(_requiredLuminaires, isArrangementGiven: true);
            _arrangement.SetLeoHeight(_leos.First().Height);

            var lxNewResult = GetAvgIlluminanceOnWp(_room, _arrangement, _leos, IlluminanceCalculationType.New, _requiredLuminaires);
            var lxMaintResult = GetAvgIlluminanceOnWp(_room, _arrangement, _leos, IlluminanceCalculationType.Maintenance, _requiredLuminaires);
            // A negative value from either calculation yields zeros for both.
            if (lxNewResult < 0 || lxMaintResult < 0)
            {
                return new IlluminanceResultPair { NewValue = 0, MaintenanceValue = 0 };
            }
            return new IlluminanceResultPair { NewValue = lxNewResult, MaintenanceValue = lxMaintResult };
        }

        public override string ToString()
        {
            return String.Format("# {0}, E(new) {1}[lx], E(maint.) {2}[lx]", _requiredLuminaires, _lxNewResult, _lxMaintenanceResult);
        }

        #region HELPERS

        private static double GetAvgIlluminanceOnWp(IRoom room, IArrangement arrangement, IList<UtilizationLeo> leos, IlluminanceCalculationType calcType,
                                                   int luminaireCount)
        {
            var totalEnergy = 0.0;

            for (int i = 0; i < leos.Count; ++i)
            {
                // Sets the room's suspension height per leo before its flux is evaluated, so the
                // room keeps the last leo's height afterwards.
                room.SetSuspensionHeight(leos[i].Height);

                var fluxes = (calcType == IlluminanceCalculationType.New) ? leos[i].FluxesNew : leos[i].FluxesMultipliedWithMf;
                var numerator = UtilizationCalcMethod.GetDirectFluxOnWorkplane(room, arrangement, fluxes, luminaireCount);
                // With zero room height, the direct flux is divided by room area. Otherwise it
                // goes to one of two UtilizationCalcMethod routines, chosen by whether the
                // suspension ratio is zero. The contributions of all leos are summed.
                if (room.Height.IsZero())
                {
                    totalEnergy += numerator / room.Area;
                }
                else if (room.GetSuspensionRatio().IsZero())
                {
                    totalEnergy += UtilizationCalcMethod.GetTotalFluxOnWpWhenSuspensionIsZero(room, fluxes, numerator, luminaireCount);
                }
                else
                {
                    totalEnergy += UtilizationCalcMethod.GetTotalFluxOnWpWhenSuspensionIsNotZero(room, fluxes, numerator, luminaireCount);
                }
            }
            return totalEnergy;
        }

        /// <summary>
        /// Heights above the room height, or equal to it within the 0.01 passed to IsEqual, become
        /// room height - 0.01. For example, room 3.0 and leo 3.005 give 2.99. Heights at or near
        /// zero become 0.01. The floor check runs second, so with room height 0 a height first
        /// becomes -0.01 and then 0.01.
        /// </summary>
        private static void CorrectLeoHeightsIfNecessary(IRoom room, IList<UtilizationLeo> leos)
        {
            foreach (var leo in leos)
            {
                if (leo.Height > room.Height || leo.Height.IsEqual(room.Height, 0.01))
                {
                    leo.Height = room.Height - 0.01;
                }
                if (leo.Height < 0.0 || leo.Height.IsEqual(0.0, 0.01))
                {
                    leo.Height = 0.01;
                }
            }
        }

        private static int GetCountOfMaxPossibleLuminaires(IRoom room, IArrangement arrangement)
        {
            // Area-based upper bound: a 20 m² room with 0.3 m² luminaires gives ceil(66.7) = 67; a
            // non-positive result is raised to 1.
            var luminaireCount = Convert.ToInt32(Math.Ceiling(room.Area / arrangement.LuminaireArea));
            if (luminaireCount <= 0) //error
            {
                luminaireCount = 1;
            }
            return luminaireCount;
        }

        private static int GetCountOfRequiredLuminaires(IRoom room, double targetAvgIlluminance, double totalLuminousFlux)
        {
            // Lumen-method start value: 500 lx over 20 m² with 3000 lm gives ceil(3.33) = 4. A
            // target at or below zero, after existing illuminance is subtracted, gives 1.
            var luminaireCount = (int)Math.Ceiling(targetAvgIlluminance * room.Area / totalLuminousFlux);
            if (luminaireCount <= 0) //error
            {
                luminaireCount = 1;
            }
            return luminaireCount;
        }
        #endregion

        #region FOR LUMINAIRE SUGGESTION
        /// <summary>
        /// FOR LUMINAIRE PROTOTYPE
        /// From target illuminance calculates Arrangement and saves it in every arrangement instance
        /// </summary>
        /// <param name="targetAvgIlluminance">Average illuminance on workplane [lux]</param>
        public void RunForSuggestion(double targetAvgIlluminance)
        {
            CorrectLeoHeightsIfNecessary(_room, _leos);
            _arrangement.Move(_room.Origin);
            if (_arrangement is SingleArrangement)
            {
                _requiredLuminaires = 1;
                return;
            }

            //how much lx we need after calculation?
            targetAvgIlluminance -= _room.ExisitingIlluminanceMaintenance;

            // Only the first leo's maintenance factor is checked, while the flux totals sum over
            // all leos.
            var maintFactor = _leos.First().MaintenanceFactor;
            var totalFluxForPrototypeLuminaire = GetTotalFluxForLuminairePrototype(_leos);

            //if the total lum. flux or maint.factor is zero then the result is zero either
            if (totalFluxForPrototypeLuminaire.IsZero() || maintFactor.IsZero())
            {
                // With no flux or no maintenance factor, the search is skipped: one luminaire and
                // a maintained result of 0, which also leaves the scene uncached.
                _requiredLuminaires = 1;
                _lxMaintenanceResult = 0.0;
            }
            else
            {
                //we need the flux values and the upper hemisphere flux
                var maintFluxForLumiPrototype = GetZonalFluxesForLuminairePrototype(IlluminanceCalculationType.Maintenance, _leos);
                // The summed Fc4 of the maintenance fluxes is passed as the upper-hemisphere flux,
                // which only affects the zero-room-height exit in the search.
                _lxMaintenanceResult = GetOptimalArrangementAndAvgIlluminance(
                    IlluminanceCalculationType.Maintenance, 
                    targetAvgIlluminance, 
                    totalFluxForPrototypeLuminaire, 
                    maintFluxForLumiPrototype.Fc4);
            }
            // Positions are rebuilt for the chosen count and only the initial illuminance is
            // computed here; the maintained value comes from the search.
            _arrangement.CalculatePositions(_requiredLuminaires, isArrangementGiven: true);
            _arrangement.SetLeoHeight(_leos.First().Height);
            _lxNewResult = GetAvgIlluminanceOnWp(_room, _arrangement, _leos, IlluminanceCalculationType.New, _requiredLuminaires);
            if (_lxMaintenanceResult > 1.0)
            {
                _isSceneCalculated = true;
            }
        }

        /// <summary>
        /// Searches the luminaire count in one direction. It starts from the lumen-method estimate,
        /// rescales the count by target/result, and stops at the first crossing of the target.
        /// Example: target 500 with 4 luminaires giving 400 lx becomes ceil(500/400*4) = 5; if 5
        /// give 520 lx, the search stops. Going down, 10 giving 800 lx becomes floor(500/800*10) =
        /// 6; if 6 give 480 lx, 7 is evaluated and returned.
        /// </summary>
        private double GetOptimalArrangementAndAvgIlluminance(IlluminanceCalculationType calcType, double targetAvgIlluminance,
                                                              double totalLuminousFlux, double upperHemisphereFlux)
        {
            _requiredLuminaires = 0;
            var sugestionCountIncreased = false;
            var sugestionCountDecreased = false;
            var isOptimumFound = false;
            double result = 0.0;
            var luminaireCount = GetCountOfRequiredLuminaires(_room, targetAvgIlluminance, totalLuminousFlux);
            var maxCountOfLuminaires = GetCountOfMaxPossibleLuminaires(_room, _arrangement);
            var counter = 0;
            do
            {
                // After more than 100 rounds the search gives up and reports 0.
                if (counter > 100)
                {
                    return 0.0;
                }
                // A count over the area-based bound or the arrangement's cap ends the search with
                // the last result, which is 0 if nothing was evaluated yet.
                if (luminaireCount > maxCountOfLuminaires || luminaireCount > _arrangement.MaxLuminaireCount)
                {
                    return result;
                }

                int countOfLuminairesToUse = _arrangement.CalculatePositions(luminaireCount, isArrangementGiven: false);

                // CalculatePositions may adjust the requested count; getting the same count as
                // last round ends the search with the previous result.
                if (_requiredLuminaires == countOfLuminairesToUse)
                {
                    return result;
                }

                _requiredLuminaires = countOfLuminairesToUse;
                result = GetAvgIlluminanceOnWp(_room, _arrangement, _leos, calcType, _requiredLuminaires);
                if (result < 0)
                {
                    return 0.0;
                }
                if (Double.IsNaN(result))
                {
                    return result;
                }
                // With no upward flux and zero room height, the current result is returned without
                // adjusting the count.
                if (upperHemisphereFlux.IsZero() && _room.Height.IsZero())
                {
                    return result;
                }
                if (result <= targetAvgIlluminance)
                {
                    if (!sugestionCountDecreased)
                    {
                        // Scales by the arrangement's actual count, which may differ from the
                        // requested one.
                        luminaireCount = (int)Math.Ceiling(targetAvgIlluminance / result * _arrangement.LuminaireCount);
                        sugestionCountIncreased = true;
                    }
                    else
                    {
                        isOptimumFound = true;
                        // After a downward step lands at or below target, one more luminaire is
                        // added and its result becomes final.
                        luminaireCount++;
                        _requiredLuminaires = _arrangement.CalculatePositions(luminaireCount, isArrangementGiven: false);
                        result = GetAvgIlluminanceOnWp(_room, _arrangement, _leos, calcType, _requiredLuminaires);
                    }
                }
                else
                {
                    if (!sugestionCountIncreased)
                    {
                        if (luminaireCount == 1)
                        {
                            isOptimumFound = true;
                        }
                        else
                        {
                            luminaireCount = (int)Math.Floor(targetAvgIlluminance / result * _arrangement.LuminaireCount);
                            if (luminaireCount < 1)
                            {
                                luminaireCount = 1;
                            }
                            sugestionCountDecreased = true;
                        }
                    }
                    else
                    {
                        isOptimumFound = true;
                    }
                }
                counter++;
            } while (!isOptimumFound);

            return result;
        }

        private double GetTotalFluxForLuminairePrototype(IList<UtilizationLeo> leos)
        {
            return leos.Sum(leo => leo.TotalLuminousFlux);
        }

        private CieFluxes GetZonalFluxesForLuminairePrototype(IlluminanceCalculationType calcType, IList<UtilizationLeo> leos)
        {
            // Sums each of the five zonal flux components across all leos, taking
            // maintenance-factor-scaled fluxes for Maintenance and initial fluxes otherwise.
            return (calcType == IlluminanceCalculationType.Maintenance) ?
                new CieFluxes
                {
                    Fc = leos.Sum(leo => leo.FluxesMultipliedWithMf.Fc),
                    Fc1 = leos.Sum(leo => leo.FluxesMultipliedWithMf.Fc1),
                    Fc2 = leos.Sum(leo => leo.FluxesMultipliedWithMf.Fc2),
                    Fc3 = leos.Sum(leo => leo.FluxesMultipliedWithMf.Fc3),
                    Fc4 = leos.Sum(leo => leo.FluxesMultipliedWithMf.Fc4)
                }
                :
                new CieFluxes
                {
                    Fc = leos.Sum(leo => leo.FluxesNew.Fc),
                    Fc1 = leos.Sum(leo => leo.FluxesNew.Fc1),
                    Fc2 = leos.Sum(leo => leo.FluxesNew.Fc2),
                    Fc3 = leos.Sum(leo => leo.FluxesNew.Fc3),
                    Fc4 = leos.Sum(leo => leo.FluxesNew.Fc4)
                };
        }
        #endregion
    }
}

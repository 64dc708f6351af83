/*
 * Computes a BUG (backlight, uplight, glare) table for the first luminaire in a photometry data
 * set. TryGetTable integrates flux over fixed gamma/C-plane zones through the light distribution's
 * calculator. It scales relative photometry to the data's total flux and records each zone's flux
 * and its fraction of the total. It then derives a cutoff class from the above/total ratio, gets
 * transverse and longitudinal classes from RoadwayLateralMethod, and has AddRating turn selected
 * zone fluxes into three rating levels through ascending threshold tables. Everything ends up in
 * BUGRatingTableResult, whose parameterless form holds the placeholder returned on every failure
 * path.
 */
using Landeno.PhotometrySuite.Analytics.Abstractions;
using Landeno.PhotometrySuite.Core.Interfaces;
using Landeno.PhotometrySuite.Core.MathFunctions;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Landeno.PhotometrySuite.Analytics.IESNA
{
    /// <summary>
    /// Has no instance fields, only static threshold tables, so one instance can rate any number of
    /// data sets; each call builds its own RoadwayLateralMethod objects.
    /// </summary>
    public class BUGRatingMethod : IBugRatingMethod
    {
        /// <summary>
        /// Returns false with the placeholder result when data is null or longitudinal
        /// classification fails; that classification is checked here and again inside AddRating.
        /// Otherwise it returns true with all seventeen zone results, the cutoff, both lateral
        /// classes and the rating string. Only the first entry of ReadModel.Leos is read, and First
        /// throws if that list is empty.
        /// </summary>
        public bool TryGetTable(IPhotometryData data, out IBUGRatingTableResult tableResult)
        {
            // Assigned first so the out parameter holds "-" and NotDefined values on every early
            // return.
            tableResult = new BUGRatingTableResult();
            if (data == null)
            {
                return false;
            }

            var normalizedPhotometry = data.ReadModel.Leos.First().Photometry.LightDistribution;
            // The distribution object itself is cast to the calculator interface; the cast throws
            // InvalidCastException if it does not implement it.
            var calc = (ILightDistributionCalculator)normalizedPhotometry;

            // Each forward band combines the two C quadrants on either side of C0 (see
            // GetFluxOfZone), and fluxF sums the four bands over gamma 0 to 90.
            var flux00To30 = GetFluxOfZone(calc, normalizedPhotometry, SolidAngleType._00To30);
            var flux30To60 = GetFluxOfZone(calc, normalizedPhotometry, SolidAngleType._30To60);
            var flux60To80 = GetFluxOfZone(calc, normalizedPhotometry, SolidAngleType._60To80);
            var flux80To90 = GetFluxOfZone(calc, normalizedPhotometry, SolidAngleType._80To90);
            var fluxF = flux00To30 + flux30To60 + flux60To80 + flux80To90;

            // Back bands cover C90 to C270 with the same gamma limits as the forward ones.
            var fluxBL = GetFluxOfZone(calc, normalizedPhotometry, SolidAngleType.BackLow);
            var fluxBM = GetFluxOfZone(calc, normalizedPhotometry, SolidAngleType.BackMedium);
            var fluxBH = GetFluxOfZone(calc, normalizedPhotometry, SolidAngleType.BackHigh);
            var fluxBVH = GetFluxOfZone(calc, normalizedPhotometry, SolidAngleType.BackVeryHigh);
            var fluxB = fluxBL + fluxBM + fluxBH + fluxBVH;

            var fluxUL = GetFluxOfZone(calc, normalizedPhotometry, SolidAngleType.UplightLow);
            var fluxUH = GetFluxOfZone(calc, normalizedPhotometry, SolidAngleType.UplightHigh);
            var fluxU = fluxUL + fluxUH;

            // These two span gamma 90 to 180 but split it into C0–C180 and C180–C360 halves, not
            // the forward/back quadrants used above. The relative-photometry scaling is written
            // inline because GetFluxOfZone has no case for them. They appear in the table only and
            // are never rated.
            var fluxFVH200 = calc.GetFluxZone(90, 180, Std.C0Degree, Std.C180Degree, false) * (normalizedPhotometry.IsAbsolutePhotometry ? 1d : normalizedPhotometry.TotalFlux / Std.ReferenceFlux);
            var fluxBVH200 = calc.GetFluxZone(90, 180, Std.C180Degree, Std.C360Degree, false) * (normalizedPhotometry.IsAbsolutePhotometry ? 1d : normalizedPhotometry.TotalFlux / Std.ReferenceFlux);

            // Denominator for every fraction below: absolute photometry uses the calculator's
            // integrated sum, relative photometry the declared TotalFlux. A zero total makes the
            // double divisions yield NaN or infinity rather than throw.
            double total;
            if (normalizedPhotometry.IsAbsolutePhotometry)
            {
                total = calc.IntegratedFluxes.Sum;
            }
            else
            {
                total = normalizedPhotometry.TotalFlux;
            }

            // Forward and ForwardLight carry the same flux, as do Backward and BackLight.
            // AddRating picks its inputs from this list by type, so every type it rates must be
            // present here.
            var allTheResults = new List<SolidAngleResult>()
            {
                new(SolidAngleType._00To30, flux00To30, flux00To30/total),
                new(SolidAngleType._30To60, flux30To60, flux30To60/total),
                new(SolidAngleType._60To80, flux60To80, flux60To80/total),
                new(SolidAngleType._80To90, flux80To90, flux80To90/total),
                new(SolidAngleType.Forward, fluxF, fluxF/total),
                new(SolidAngleType.BackLow, fluxBL, fluxBL/total),
                new(SolidAngleType.BackMedium, fluxBM, fluxBM/total),
                new(SolidAngleType.BackHigh, fluxBH, fluxBH/total),
                new(SolidAngleType.BackVeryHigh, fluxBVH, fluxBVH/total),
                new(SolidAngleType.Backward, fluxB, fluxB/total),
                new(SolidAngleType.UplightLow, fluxUL, fluxUL/total),
                new(SolidAngleType.UplightHigh, fluxUH, fluxUH/total),
                new(SolidAngleType.Uplight, fluxU, fluxU/total),
                new(SolidAngleType.ForwardLight, fluxF, fluxF/total),
                new(SolidAngleType.BackLight, fluxB, fluxB/total),
                new(SolidAngleType.Forward200, fluxFVH200, fluxFVH200/total),
                new(SolidAngleType.Backward200, fluxBVH200, fluxBVH200/total)
            };

            var cutOffType = GetCutOff(data);
            var roadway = new RoadwayLateralMethod();
            // The success flag of the transverse call is ignored, so the table keeps whatever
            // class the out value holds; only the longitudinal call can abort.
            roadway.GetTrlClassification(data, out var transverseClass);
            if (!roadway.GetLrlClassification(data, out var longitudinalClass))
            {
                return false;
            }

            if (!AddRating(data, allTheResults, out var rating))
            {
                return false;
            }

            tableResult = new BUGRatingTableResult(cutOffType, transverseClass, longitudinalClass, allTheResults, rating);

            return true;
        }

        /// <summary>
        /// Shift uplight and glare levels into their own ranges of the one Rating enum: backlight
        /// levels start at 0, uplight at 6, glare at 12.
        /// </summary>
        private const int UplightRatingOffset = 6;
        private const int GlareRatingOffset = 12;

        /// <summary>
        /// Each table lists ascending upper bounds, and TableLookup returns how many of them a flux
        /// exceeds. A five-entry table therefore gives levels 0 to 5, and the three-entry FVH/BVH
        /// uplight tables give 0 to 3. The ascending order is required for the lookup.
        /// </summary>
        private static readonly double[] BacklightRatingBH = { 110, 500, 1000, 2500, 5000 };
        private static readonly double[] BacklightRatingBM = { 220, 1000, 2500, 5000, 8500 };
        private static readonly double[] BacklightRatingBL = { 110, 500, 1000, 2500, 5000 };
        private static readonly double[] UplightRatingUH = { 0, 10, 100, 500, 1000 };
        private static readonly double[] UplightRatingUL = { 0, 10, 100, 500, 1000 };
        private static readonly double[] UplightRatingFVH = { 10, 75, 150 };
        private static readonly double[] UplightRatingBVH = { 10, 75, 150 };
        private static readonly double[] AsymmetricalGlareRatingFVH = { 10, 250, 375, 500, 750 };
        private static readonly double[] AsymmetricalGlareRatingBVH = { 10, 250, 375, 500, 750 };
        private static readonly double[] AsymmetricalGlareRatingFH = { 660, 1800, 5000, 7500, 12000 };
        private static readonly double[] AsymmetricalGlareRatingBH = { 110, 500, 1000, 2500, 5000 };
        private static readonly double[] QuadrilateralGlareRatingFVH = { 10, 250, 375, 500, 750 };
        private static readonly double[] QuadrilateralGlareRatingBVH = { 10, 250, 375, 500, 750 };
        private static readonly double[] QuadrilateralGlareRatingFH = { 660, 1800, 5000, 7500, 12000 };
        private static readonly double[] QuadrilateralGlareRatingBH = { 660, 1800, 5000, 7500, 12000 };

        /// <summary>
        /// Rates each selected zone and keeps the highest level per group. Backlight comes from BL,
        /// BM and BH. Uplight comes from UL, UH, the forward 80–90 band and BVH. Glare comes from
        /// the 80–90 band, BVH, the forward 60–80 band and BH. The three maxima are joined with
        /// hyphens, and the string stays "-" if the longitudinal classification fails.
        /// </summary>
        private bool AddRating(IPhotometryData data, IList<SolidAngleResult> solidAngleResults, out string bugRating)
        {
            bugRating = "-";
            var backLightResults = solidAngleResults.Where(r => r.SolidAngleType == SolidAngleType.BackLow 
                || r.SolidAngleType == SolidAngleType.BackMedium || r.SolidAngleType == SolidAngleType.BackHigh).ToList();

            var upLightResults = solidAngleResults.Where(r =>
                r.SolidAngleType == SolidAngleType.UplightLow ||
                r.SolidAngleType == SolidAngleType.UplightHigh ||
                r.SolidAngleType == SolidAngleType._80To90 ||
                r.SolidAngleType == SolidAngleType.BackVeryHigh).ToList();

            var glareResults = solidAngleResults.Where(r =>
                r.SolidAngleType == SolidAngleType._80To90 ||
                r.SolidAngleType == SolidAngleType.BackVeryHigh ||
                r.SolidAngleType == SolidAngleType._60To80 ||
                r.SolidAngleType == SolidAngleType.BackHigh).ToList();

            var roadwayLateralMethod = new RoadwayLateralMethod();
            if (!roadwayLateralMethod.GetLrlClassification(data, out var LrlClass))
            {
                return false;
            }

            // Ratings use LuminousFlux, the zone flux itself, never the fraction of total.
            var backLightRatings = RateThis(backLightResults);

            var upLightRatings = RateThis(upLightResults);

            var glareRatings = RateThis(glareResults, LrlClass);

            // Max compares the enum's underlying values. Each group is non-empty when called from
            // TryGetTable, because that list holds every type these filters pick. Example: BL 90,
            // BM 1200, BH 600 look up to 0, 2 and 2, so the backlight part is the Rating with
            // value 2.
            bugRating = $"{backLightRatings.Max()}-{upLightRatings.Max()}-{glareRatings.Max()}";

            return true;
        }

        /// <summary>
        /// Backlight types are rated unshifted and uplight types get UplightRatingOffset added; any
        /// other type adds nothing to the list.
        /// </summary>
        private IEnumerable<Rating> RateThis(IEnumerable<SolidAngleResult> results)
        {
            var retVal = new List<Rating>();

            foreach (var result in results)
            {
                var thisRating = 0;
                switch (result.SolidAngleType)
                {
                    case SolidAngleType.BackLow:
                        thisRating = TableLookup(BacklightRatingBL, result.LuminousFlux);
                        retVal.Add((Rating)thisRating);
                        break;
                    case SolidAngleType.BackMedium:
                        thisRating = TableLookup(BacklightRatingBM, result.LuminousFlux);
                        retVal.Add((Rating)thisRating);
                        break;
                    case SolidAngleType.BackHigh:
                        thisRating = TableLookup(BacklightRatingBH, result.LuminousFlux);
                        retVal.Add((Rating)thisRating);
                        break;
                    case SolidAngleType.UplightLow:
                        thisRating = TableLookup(UplightRatingUL, result.LuminousFlux);
                        retVal.Add((Rating)(thisRating + UplightRatingOffset));
                        break;
                    // Both 80–90 bands below horizontal count toward uplight here through the
                    // three-step tables; the other overload rates them again as glare.
                    case SolidAngleType._80To90:
                        thisRating = TableLookup(UplightRatingFVH, result.LuminousFlux);
                        retVal.Add((Rating)(thisRating + UplightRatingOffset));
                        break;
                    case SolidAngleType.UplightHigh:
                        thisRating = TableLookup(UplightRatingUH, result.LuminousFlux);
                        retVal.Add((Rating)(thisRating + UplightRatingOffset));
                        break;
                    case SolidAngleType.BackVeryHigh:
                        thisRating = TableLookup(UplightRatingBVH, result.LuminousFlux);
                        retVal.Add((Rating)(thisRating + UplightRatingOffset));
                        break;
                    default:
                        break;
                }
            }

            return retVal;
        }

        /// <summary>
        /// Vlc and Vrc select the quadrilateral tables and every other class selects the
        /// asymmetrical ones. The two sets differ only for BH, where the quadrilateral table reuses
        /// the forward-high bounds.
        /// </summary>
        private IEnumerable<Rating> RateThis(IEnumerable<SolidAngleResult> results, Longitudinal type)
        {
            var retVal = new List<Rating>();
            var isQuad = (type == Longitudinal.Vlc || type == Longitudinal.Vrc);
            foreach (var result in results)
            {
                var thisRating = 0;
                switch (result.SolidAngleType)
                {
                    case SolidAngleType._80To90:
                        thisRating = TableLookup((isQuad) ? QuadrilateralGlareRatingFVH : AsymmetricalGlareRatingFVH, result.LuminousFlux);
                        retVal.Add((Rating)(thisRating + GlareRatingOffset));
                        break;
                    case SolidAngleType.BackVeryHigh:
                        thisRating = TableLookup((isQuad) ? QuadrilateralGlareRatingBVH : AsymmetricalGlareRatingBVH, result.LuminousFlux);
                        retVal.Add((Rating)(thisRating + GlareRatingOffset));
                        break;
                    case SolidAngleType._60To80:
                        thisRating = TableLookup((isQuad) ? QuadrilateralGlareRatingFH : AsymmetricalGlareRatingFH, result.LuminousFlux);
                        retVal.Add((Rating)(thisRating + GlareRatingOffset));
                        break;
                    case SolidAngleType.BackHigh:
                        thisRating = TableLookup((isQuad) ? QuadrilateralGlareRatingBH : AsymmetricalGlareRatingBH, result.LuminousFlux);
                        retVal.Add((Rating)(thisRating + GlareRatingOffset));
                        break;
                    default:
                        break;
                }
            }

            return retVal;
        }

        /// <summary>
        /// Counts how many bounds the value is strictly greater than. With {110, 500, 1000, 2500,
        /// 5000}, 600 gives 2, exactly 110 gives 0, and 6000 gives 5, returned as soon as the
        /// counter reaches the table length. A NaN value compares false and gives 0; an empty table
        /// throws on the first index.
        /// </summary>
        private int TableLookup(IList<double> ratingTable, double value)
        {
            var counter = 0;
            while (value > ratingTable[counter])
            {
                counter++;
                if (counter == ratingTable.Count)
                {
                    return counter;
                }
            }

            return counter;
        }

        /// <summary>
        /// Reads data.Calculations, not the distribution calculator used for the zones. Tests run
        /// in order: exactly zero is Full, up to 0.2 is Good, up to 0.4 is Semi. Any ratio reaching
        /// the fourth test already exceeds 0.4, so Simple covers above 0.4 up to 1. Ratios above 1,
        /// and the NaN or infinity of a zero total, give NotDefined. Example: 300 of 1000 above
        /// gives 0.3, so Semi.
        /// </summary>
        private CutoffType GetCutOff(IPhotometryData data)
        {
            var above = data.Calculations.IntegratedFluxes.Above;
            var total = data.Calculations.IntegratedFluxes.Sum;
            var ratio = above / total;
            if (ratio.Equals(0d))
            {
                return CutoffType.Full;
            }
            else if (ratio <= 0.2d)
            {
                return CutoffType.Good;
            }
            else if (ratio <= 0.4d)
            {
                return CutoffType.Semi;
            }
            else if (ratio >= 0.02d && ratio <= 1.0d)
            {
                return CutoffType.Simple;
            }

            return CutoffType.NotDefined;
        }

        /// <summary>
        /// Both null checks throw before any integration. Forward bands add the C270–C360 and
        /// C0–C90 quadrants, back bands use C90–C270, and uplight bands the full circle. Types
        /// without a case, such as the aggregate Forward, give 0.
        /// </summary>
        private double GetFluxOfZone(ILightDistributionCalculator ldCalc, ILightDistribution ld, SolidAngleType solidAngleType)
        {
            if (ld == null)
            {
                throw new ArgumentNullException("ld");
            }

            if (ldCalc == null)
            {
                throw new ArgumentNullException("ldCalc");
            }

            var flux = 0d;

            switch (solidAngleType)
            {
                case SolidAngleType._00To30:
                    flux = ldCalc.GetFluxZone(0, 30, Std.C270Degree, Std.C360Degree, false);
                    flux += ldCalc.GetFluxZone(0, 30, Std.C0Degree, Std.C90Degree, false);
                    break;
                case SolidAngleType._30To60:
                    flux = ldCalc.GetFluxZone(30, 60, Std.C270Degree, Std.C360Degree, false);
                    flux += ldCalc.GetFluxZone(30, 60, Std.C0Degree, Std.C90Degree, false);
                    break;
                case SolidAngleType._60To80:
                    flux = ldCalc.GetFluxZone(60, 80, Std.C270Degree, Std.C360Degree, false);
                    flux += ldCalc.GetFluxZone(60, 80, Std.C0Degree, Std.C90Degree, false);
                    break;
                case SolidAngleType._80To90:
                    flux = ldCalc.GetFluxZone(80, 90, Std.C270Degree, Std.C360Degree, false);
                    flux += ldCalc.GetFluxZone(80, 90, Std.C0Degree, Std.C90Degree, false);
                    break;
                case SolidAngleType.BackLow:
                    flux = ldCalc.GetFluxZone(0, 30, Std.C90Degree, Std.C270Degree, false);
                    break;
                case SolidAngleType.BackMedium:
                    flux = ldCalc.GetFluxZone(30, 60, Std.C90Degree, Std.C270Degree, false);
                    break;
                case SolidAngleType.BackHigh:
                    flux = ldCalc.GetFluxZone(60, 80, Std.C90Degree, Std.C270Degree, false);
                    break;
                case SolidAngleType.BackVeryHigh:
                    flux = ldCalc.GetFluxZone(80, 90, Std.C90Degree, Std.C270Degree, false);
                    break;
                case SolidAngleType.UplightLow:
                    flux = ldCalc.GetFluxZone(90, 100, Std.C0Degree, Std.C360Degree, false);
                    break;
                case SolidAngleType.UplightHigh:
                    flux = ldCalc.GetFluxZone(100, 180, Std.C0Degree, Std.C360Degree, false);
                    break;
                default:
                    break;
            }

            // Relative photometry is scaled by TotalFlux over Std.ReferenceFlux: if ReferenceFlux
            // were 1000, a zone of 100 with TotalFlux 5000 would become 500. Absolute values pass
            // through unchanged.
            if (!ld.IsAbsolutePhotometry)
            {
                flux = flux * (ld.TotalFlux / Std.ReferenceFlux);
            }

            return flux;
        }
    }

    /// <summary>
    /// Read-only holder handed out through IBUGRatingTableResult; the parameterless constructor
    /// builds the placeholder used on failure.
    /// </summary>
    internal class BUGRatingTableResult : IBUGRatingTableResult
    {
        public BUGRatingTableResult()
        {
            BUGRating = "-";
            CutoffType = CutoffType.NotDefined;
            Transverse = Transverse.NotDefined;
            Longitudinal = Longitudinal.NotDefined;
            SolidAngleResults = new List<SolidAngleResult>();
        }

        public BUGRatingTableResult(CutoffType cutoffType, Transverse transverseClass, Longitudinal longitudinalClass,
            IList<SolidAngleResult> solidAngleResults, string rating)
        {
            BUGRating = rating;
            CutoffType = cutoffType;
            Transverse = transverseClass;
            Longitudinal = longitudinalClass;
            // Stores the list reference as given, so later changes to that list show through
            // SolidAngleResults.
            SolidAngleResults = solidAngleResults;
        }

        public string BUGRating { get; }

        public CutoffType CutoffType { get; }

        public Transverse Transverse { get; }

        public Longitudinal Longitudinal { get; }

        public IList<SolidAngleResult> SolidAngleResults { get; }

        /// <summary>
        /// Gives the rating, then the cutoff, then the longitudinal class prefixed "L" and the
        /// transverse class prefixed "T", all separated by " &gt; ".
        /// </summary>
        public override string ToString()
        {
            return $"{BUGRating} > {CutoffType} > L {Longitudinal} > T {Transverse}";
        }
    }
}

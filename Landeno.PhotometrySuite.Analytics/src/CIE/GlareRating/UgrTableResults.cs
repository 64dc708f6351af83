/*
 * Holds the output of one UGR table run. For each viewing direction it stores the corrected
 * values, three pairs of spacing variations, the matched standard table index and its correction
 * summand, along with the flux they refer to. UgrCalculation fills the dictionaries after
 * construction. The getters read entries back by enum value, and the string methods format them
 * for display with invariant culture.
 */
using System;
using System.Collections.Generic;
using Landeno.PhotometrySuite.Analytics.Abstractions;
using Landeno.PhotometrySuite.Core.MathFunctions;

namespace Landeno.PhotometrySuite.Analytics.CIE.GlareRating
{
    internal class UgrTableResults : IUgrTableResults
    {
        /// <summary>
        /// Supplies CountOfUgrEntries for sizing the UgrValues arrays and CountOfReflections for
        /// GetUgrValue's index.
        /// </summary>
        private readonly UgrTableSize _ugrTableSize;

        public UgrTableResults(double referenceFlux)
        {
            // The flux the values were computed for; UgrCalculation adds 8 · log10(ReferenceFlux /
            // Std.ReferenceFlux) to every value and summand.
            ReferenceFlux = referenceFlux;
            // Six slots per direction: one max/min pair for each of the three spacing steps, at
            // distance * 2 and distance * 2 + 1.
            Variations = new Dictionary<ViewDirection, double[]>
                         {
                             {
                                 ViewDirection.AgainstLightDirection, new double[6]
                             },
                             {
                                 ViewDirection.CrosswiseView, new double[6]
                             }
                         };
            // Start at 0 until UgrCalculation stores either a matched row or -1 for no match.
            StdTableIndicies = new Dictionary<ViewDirection, int>
                               {
                                   {
                                       ViewDirection.AgainstLightDirection, 0
                                   },
                                   {
                                       ViewDirection.CrosswiseView, 0
                                   }
                               };
            CorrectionSummands = new Dictionary<ViewDirection, double>
                                 {
                                     {
                                         ViewDirection.AgainstLightDirection, 0.0
                                     },
                                     {
                                         ViewDirection.CrosswiseView, 0.0
                                     }
                                 };
            UgrValues = new Dictionary<ViewDirection, double[]>
                        {
                            {
                                ViewDirection.AgainstLightDirection, new double[_ugrTableSize.CountOfUgrEntries]
                            },
                            {
                                ViewDirection.CrosswiseView, new double[_ugrTableSize.CountOfUgrEntries]
                            }
                        };
        }

        public double ReferenceFlux { get; }

        public IDictionary<ViewDirection, double[]> UgrValues { get; }

        public IDictionary<ViewDirection, double[]> Variations { get; }

        public IDictionary<ViewDirection, int> StdTableIndicies { get; }

        public IDictionary<ViewDirection, double> CorrectionSummands { get; }

        public string GetStdTableValueAsString(ViewDirection direction)
        {
            var stdTableIdx = StdTableIndicies[direction];
            if (stdTableIdx != -1)
            {
                // Prints the index as two digits after the BK prefix, e.g. 3 becomes BK03.
                return $"BK{stdTableIdx:00}";
            }
            return "----";
        }

        public string GetCorrectionSummandAsString(ViewDirection direction)
        {
            double correctionSummand = CorrectionSummands[direction];
            // A summand that IsZero accepts prints as ----, which covers both the no-match case
            // and a genuine zero correction. Any other value prints with one decimal, e.g. 2.34 as
            // 2.3.
            if (!correctionSummand.IsZero())
            {
                return string.Format(System.Globalization.CultureInfo.InvariantCulture,"{0:F1}", correctionSummand);
            }
            return "----";
        }

        public string GetCorrectionSummandsForVariationsAsString(ViewDirection direction, int idx)
        {
            double distanceDelta1 = Variations[direction][idx * 2],
                   distanceDelta2 = Variations[direction][idx * 2 + 1];
            // Positive values get an explicit plus sign, while zero and negative values do not;
            // e.g. 1.41 and -2.41 give "+1.4 / -2.4".
            bool   deltaPositive  = distanceDelta1 > 0,
                   delta2Positive = distanceDelta2 > 0;
            string val1Str = string.Format(System.Globalization.CultureInfo.InvariantCulture, deltaPositive  ? "+{0:F1}" : "{0:F1}", distanceDelta1);
            string val2Str = string.Format(System.Globalization.CultureInfo.InvariantCulture, delta2Positive ? "+{0:F1}" : "{0:F1}", distanceDelta2);
            return val1Str + " / " + val2Str;
        }

        /// <summary>
        ///     Hole den Ugr Wert eines Parameters.
        /// </summary>
        /// <param name="reflections">Reflextionswert</param>
        /// <param name="roomSizeX">Zimmer Größe in X direzione</param>
        /// <param name="roomSizeY">Zimmer Größe in Y direzione</param>
        /// <param name="viewDirection">Viewdirekzionmöglichkeiten</param>
        /// <exception cref="System.ArgumentOutOfRangeException">Eingabeparameter nicht gültig</exception>
        public double GetUgrValue(Reflection reflections,
                              RoomSizeX  roomSizeX,
                              RoomSizeY  roomSizeY,
                              ViewDirection    viewDirection)
        {
            int roomSizeYVal = (int)roomSizeY;
            int roomSizeXVal = (int)roomSizeX;
            // Throws for an X of 12 or more with a Y below 2, and for an X equal to 16 with a Y
            // above 4, comparing the enums' underlying integers.
            if (roomSizeXVal >= 12 && roomSizeYVal < 2 || roomSizeXVal == 16 && roomSizeYVal > 4)
            {
                throw new ArgumentOutOfRangeException();
            }
            if (roomSizeXVal >= 12)
                roomSizeYVal -= 2;

            return UgrValues[viewDirection][roomSizeXVal * _ugrTableSize.CountOfReflections + roomSizeYVal * _ugrTableSize.CountOfReflections + (int) reflections];
        }


        /// <summary>
        ///     Hole den Korrekturwert des variation eines Parameters.
        /// </summary>
        /// <param name="direction">Sichtrichtung</param>
        /// <param name="distance">Luminaere Abstand</param>
        /// <param name="leftValue">Ergebnis Kontroll links</param>
        /// <param name="rightValue">Ergebnis Kontroll rechts</param>
        public void GetCorrectionSummandsForVariations(ViewDirection    direction,
                                                      LuminaireDistance distance,
                                                     out double           leftValue,
                                                           out double          rightValue)
        {
            // Reads the same pair layout that CalculateStandardVariations writes: the max-based
            // value at distance * 2 and the min-based value right after it.
            leftValue  = Variations[direction][(int)distance * 2];
            rightValue = Variations[direction][(int)distance * 2 + 1];
        }


    }
}

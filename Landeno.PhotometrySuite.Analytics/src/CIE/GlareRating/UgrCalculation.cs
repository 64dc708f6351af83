/*
 * Builds a UGR table for the first light-emitting object of the photometry data. The constructor
 * fixes spacing, observer height and flux, and sizes a square grid of luminaire positions around
 * the observer. GetUgrTableResults fills that grid with per-position luminance terms for two
 * viewing orientations. It sums the terms over each room size into uncorrected values, then writes
 * corrected values, spacing variations and a best-matching standard table with its correction
 * summand into a fresh UgrTableResults. The grids and the uncorrected values are computed once per
 * instance and reused by later calls, while the three result steps run again on every call.
 */
using System;
using System.Collections.Generic;
using Landeno.PhotometrySuite.Analytics.Abstractions;
using Landeno.PhotometrySuite.Analytics.CIE.Utilization;
using Landeno.PhotometrySuite.Core;
using Landeno.PhotometrySuite.Core.Enums;
using Landeno.PhotometrySuite.Core.Interfaces;
using Landeno.PhotometrySuite.Core.MathFunctions;


namespace Landeno.PhotometrySuite.Analytics.CIE.GlareRating
{
    /// <summary>
    ///     Berechnet die UGR-Tabelle: korrigierte UGR-Werte, Abweichungen bei geänderten Leuchtenabständen,
    ///     Standardtabellenindex und Korrektursummand.
    /// </summary>
    public class UgrCalculation : IUgrMethod
    {
        /// <summary>
        /// Table counts (dimensions, reflections, UGR entries) that bound the loops and size the
        /// value arrays; assigned once in the static constructor and shared by every instance.
        /// </summary>
        private static readonly UgrTableSize                              UgrTableSize;                                                 //UGR-Size    
        /// <summary>
        /// Largest entry of DefaultDimensions, truncated to int. With the table below it is 12, and
        /// it sets how many spacing steps the luminaire grid reaches from the observer.
        /// </summary>
        private static readonly int                                       MaxDimension;                                                 // größte Raumabmessung
        /// <summary>
        /// Supplies GetLuminance for GetDirectLuminance and is passed to CieMethod for the flux
        /// code behind the utilization factors.
        /// </summary>
        private readonly        IPhotometryData                           _data;                                                        //Wrapper for Calculation-Methods
        /// <summary>
        /// Flux actually used: the constructor argument, or the distribution's total flux when the
        /// argument is zero. It becomes ReferenceFlux of every result.
        /// </summary>
        private readonly        double                                    _flux;                                                        //Flux value in lm
        private readonly        double                                    _height;                                                      //Höhe von Observer in m
        /// <summary>
        /// Light distribution of the first light-emitting object; read only in the constructor, for
        /// the fallback flux.
        /// </summary>
        private readonly        ILightDistribution                        _ld;                                                          //Wrapper for LD
        /// <summary>
        /// First light-emitting object of the read model; every luminance and projected area is
        /// evaluated on it alone.
        /// </summary>
        private readonly        ILightEmittingObject                      _leo;                                                         //LightEmittingObject-reference
        /// <summary>
        /// Side length of the square luminaire grid. It is always even, because the constructor
        /// doubles a floored quotient, so the grid splits into two mirrored halves of
        /// _luminaireCount / 2 columns.
        /// </summary>
        private readonly        int                                       _luminaireCount;                                              //Anzahl der Leuchten
        /// <summary>
        /// Row-major grid of luminance terms for the crosswise orientation, indexed row *
        /// _luminaireCount + column. Cells are 0 where PositionIdx reports no valid index.
        /// </summary>
        private readonly        double[]                                  _luminancesForCrosswise;                                      // Leuchdichte für Querseite
        /// <summary>
        /// Row-major grid for the endwise orientation, with the same layout and zero rule as the
        /// crosswise grid.
        /// </summary>
        private readonly        double[]                                  _luminancesForEndwise;                                        // Leuchdichte für Längsseite
        /// <summary>
        /// Luminaire spacing as a multiple of the observer height: 1.0 or 0.25, depending on the
        /// UgrShr value passed to the constructor. Multiplied by _height it gives the spacing in
        /// metres used throughout.
        /// </summary>
        private readonly        double                                    _shr;                                                         // Abstand zwischen den Leuchten(Shr) im Vielfachen der Betrachtungshöhe
        /// <summary>
        /// One uncorrected value per orientation for each dimension and reflection pair, laid out
        /// as dimension * CountOfReflections + reflection. Filled once by
        /// CalculateUncorrectedUgrResults.
        /// </summary>
        private readonly        Dictionary<ViewDirection, double[]>       _uncorrectedUgrValues;                                        // ungecorrecte Ugr-Values für Quer- und Längsrichtung
        /// <summary>
        /// Memoises GetProjectedArea by (plane angle, vertical angle), so an angle pair seen before
        /// does not query the light-emitting object again. Keys are exact doubles, so only
        /// bit-identical angles hit.
        /// </summary>
        private readonly        Dictionary<(double, double), double>      _projectedAreaCache;                                          // Cache für GetProjectedArea(planeAngle, verticalAngle)
        /// <summary>
        /// Set after the first CalculateLuminanceValues run, so later GetUgrTableResults calls
        /// reuse the grids instead of refilling them.
        /// </summary>
        private                 bool                                      _luminancesCalculated;                                        // ob Leuchtdichten sind bereit
        /// <summary>
        /// Guards CalculateUncorrectedUgrResults the same way. It must only become true after the
        /// grids exist, because that step sums them.
        /// </summary>
        private                 bool                                      _uncorrectedUgrCalculated;                                    // ob ungecorrectedUgr bereit

        /// <summary>
        /// Reflectance rows with three values per row, indexed [n, 0..2] for n below
        /// CountOfReflections. By default this is the shared DefaultReflections array, so writing
        /// into its elements changes every instance that kept the default; the second constructor
        /// replaces the reference.
        /// </summary>
        public double[,] Reflections { get; } = DefaultReflections;                                                       // Reflextionswerte

        /// <summary>
        /// Static field initializers run in textual order before this body, so DefaultDimensions is
        /// already filled here even though it is declared further down. The loop keeps the largest
        /// value from both columns of the first CountOfDimensions rows. For the table shown that is
        /// 12, from rows such as {2, 12} or {12, 4}.
        /// </summary>
        static UgrCalculation()
        {
            UgrTableSize = new UgrTableSize();
            double maxDimensionValue = 0.0;
            for (int i = 0; i < UgrTableSize.CountOfDimensions; i++)
            {
                if (DefaultDimensions[i, 0] > maxDimensionValue)
                {
                    maxDimensionValue = DefaultDimensions[i, 0];
                }
                if (DefaultDimensions[i, 1] > maxDimensionValue)
                {
                    maxDimensionValue = DefaultDimensions[i, 1];
                }
            }
            // The cast truncates. The table holds only integers, so nothing is lost here.
            MaxDimension = (int)maxDimensionValue;
        }

        /// <summary>
        /// Three spacing steps. Only the array's length is read, in CalculateStandardVariations,
        /// which yields three variation pairs (six slots) per orientation.
        /// </summary>
        private static readonly double[]                     DefaultDistanceFactor             = [1.0, 1.5, 2.0];                                               // Abstandfaktoren
        /// <summary>
        /// Room sizes as multiples of the observer height, given as (first, second) pairs.
        /// CalculateCorrectedUgrResults and CalculateUncorrectedUgrResults walk the first
        /// CountOfDimensions rows. CalculateCorrectionSummands uses only the second column of the
        /// first six rows, which is the sequence 2, 3, 4, 6, 8, 12.
        /// </summary>
        private static readonly int[,]                       DefaultDimensions                 = new int[,]
                                                                                                 {
                                                                                                     {
                                                                                                         2,
                                                                                                         2
                                                                                                     },
                                                                                                     {
                                                                                                         2,
                                                                                                         3
                                                                                                     },
                                                                                                     {
                                                                                                         2,
                                                                                                         4
                                                                                                     },
                                                                                                     {
                                                                                                         2,
                                                                                                         6
                                                                                                     },
                                                                                                     {
                                                                                                         2,
                                                                                                         8
                                                                                                     },
                                                                                                     {
                                                                                                         2,
                                                                                                         12
                                                                                                     },
                                                                                                     {
                                                                                                         4,
                                                                                                         2
                                                                                                     },
                                                                                                     {
                                                                                                         4,
                                                                                                         3
                                                                                                     },
                                                                                                     {
                                                                                                         4,
                                                                                                         4
                                                                                                     },
                                                                                                     {
                                                                                                         4,
                                                                                                         6
                                                                                                     },
                                                                                                     {
                                                                                                         4,
                                                                                                         8
                                                                                                     },
                                                                                                     {
                                                                                                         4,
                                                                                                         12
                                                                                                     },
                                                                                                     {
                                                                                                         8,
                                                                                                         4
                                                                                                     },
                                                                                                     {
                                                                                                         8,
                                                                                                         6
                                                                                                     },
                                                                                                     {
                                                                                                         8,
                                                                                                         8
                                                                                                     },
                                                                                                     {
                                                                                                         8,
                                                                                                         12
                                                                                                     },
                                                                                                     {
                                                                                                         12,
                                                                                                         4
                                                                                                     },
                                                                                                     {
                                                                                                         12,
                                                                                                         6
                                                                                                     },
                                                                                                     {
                                                                                                         12,
                                                                                                         8
                                                                                                     }
                                                                                                 };                               // Raumgrößen in Vielfachen der Höhe
        /// <summary>
        /// Default reflectance rows. Each row's three values go to CalculateUtilizationFactors in
        /// the positions where the zero-reflectance call passes its ceiling, wall and workplane
        /// constants. The third value also scales the combined factor in
        /// CalculateCorrectedUgrResults.
        /// </summary>
        private static readonly double[,]                    DefaultReflections                = new double[,]
                                                                                                 {
                                                                                                     {
                                                                                                         0.7,
                                                                                                         0.5,
                                                                                                         0.2
                                                                                                     },
                                                                                                     {
                                                                                                         0.7,
                                                                                                         0.3,
                                                                                                         0.2
                                                                                                     },
                                                                                                     {
                                                                                                         0.5,
                                                                                                         0.5,
                                                                                                         0.2
                                                                                                     },
                                                                                                     {
                                                                                                         0.5,
                                                                                                         0.3,
                                                                                                         0.2
                                                                                                     },
                                                                                                     {
                                                                                                         0.3,
                                                                                                         0.3,
                                                                                                         0.2
                                                                                                     }
                                                                                                 };                                  // Reflextionswerte
        /// <summary>
        /// GetStdTableIndexAndCorrectionAddend tries indexes 0 through CountOfStdTables - 2, that
        /// is 0 to 14, which are the 15 rows of _standardTables.
        /// </summary>
        private const  int                                   CountOfStdTables                  = 16;
        /// <summary>
        /// Reference rows of 36 values each. A row is compared entry by entry with a 6 × 6 table
        /// flattened as i * 6 + j. The row position is the number reported in StdTableIndicies.
        /// </summary>
        private static readonly double[,]                    _standardTables                   = new double[,]
        {
            // Alle Indexes 20
            {
                20.00,
                20.00,
                20.00,
                20.00,
                20.00,
                20.00,
                20.00,
                20.00,
                20.00,
                20.00,
                20.00,
                20.00,
                20.00,
                20.00,
                20.00,
                20.00,
                20.00,
                20.00,
                20.00,
                20.00,
                20.00,
                20.00,
                20.00,
                20.00,
                20.00,
                20.00,
                20.00,
                20.00,
                20.00,
                20.00,
                20.00,
                20.00,
                20.00,
                20.00,
                20.00,
                20.00
            },
            // Index 19
            {
                19.00,
                19.40,
                19.50,
                19.50,
                19.50,
                19.50,
                19.30,
                19.70,
                19.90,
                19.90,
                19.90,
                19.90,
                19.40,
                19.80,
                19.90,
                20.00,
                20.00,
                20.00,
                19.40,
                19.80,
                19.90,
                20.00,
                20.00,
                20.00,
                19.40,
                19.80,
                19.90,
                20.00,
                20.00,
                20.00,
                19.40,
                19.80,
                19.90,
                20.00,
                20.00,
                20.00
            },
            // Index 18
            {
                18.00,
                18.50,
                18.70,
                18.80,
                18.80,
                18.80,
                18.70,
                19.20,
                19.50,
                19.60,
                19.60,
                19.60,
                18.80,
                19.40,
                19.70,
                19.80,
                19.90,
                19.90,
                18.90,
                19.50,
                19.80,
                19.90,
                20.00,
                20.00,
                18.90,
                19.50,
                19.80,
                20.00,
                20.00,
                20.00,
                18.90,
                19.50,
                19.80,
                20.00,
                20.00,
                20.00
            },
            // Index 17
            {
                17.00,
                17.60,
                17.90,
                18.00,
                18.00,
                18.00,
                17.90,
                18.60,
                18.90,
                19.10,
                19.10,
                19.20,
                18.20,
                18.90,
                19.30,
                19.50,
                19.60,
                19.60,
                18.40,
                19.10,
                19.50,
                19.80,
                19.80,
                19.90,
                18.40,
                19.10,
                19.60,
                19.80,
                19.90,
                19.90,
                18.50,
                19.20,
                19.60,
                19.90,
                19.90,
                20.00
            },
            // Index 16
            {
                16.00,
                16.60,
                17.00,
                17.10,
                17.20,
                17.20,
                17.20,
                17.90,
                18.40,
                18.60,
                18.70,
                18.70,
                17.60,
                18.40,
                18.90,
                19.20,
                19.20,
                19.30,
                17.90,
                18.70,
                19.20,
                19.60,
                19.70,
                19.70,
                18.00,
                18.80,
                19.30,
                19.70,
                19.80,
                19.90,
                18.00,
                18.80,
                19.40,
                19.80,
                19.80,
                20.00
            },
            // Index 15
            {
                15.00,
                15.70,
                16.10,
                16.30,
                16.30,
                16.30,
                16.50,
                17.30,
                17.80,
                18.00,
                18.10,
                18.20,
                17.00,
                17.80,
                18.40,
                18.80,
                18.90,
                18.90,
                17.40,
                18.30,
                18.90,
                19.30,
                19.50,
                19.60,
                17.50,
                18.40,
                19.10,
                19.50,
                19.70,
                19.80,
                17.60,
                18.50,
                19.20,
                19.60,
                19.80,
                20.00
            },
            // Index 14
            {
                14.00,
                14.70,
                15.20,
                15.40,
                15.50,
                15.50,
                15.70,
                16.50,
                17.10,
                17.40,
                17.50,
                17.60,
                16.40,
                17.30,
                17.90,
                18.30,
                18.40,
                18.50,
                16.90,
                17.80,
                18.50,
                19.00,
                19.20,
                19.40,
                17.10,
                18.00,
                18.80,
                19.30,
                19.50,
                19.70,
                17.20,
                18.20,
                18.90,
                19.50,
                19.80,
                20.00
            },
            // Index 13
            {
                13.00,
                13.80,
                14.30,
                14.60,
                14.60,
                14.60,
                14.90,
                15.80,
                16.40,
                16.80,
                16.90,
                17.00,
                15.70,
                16.70,
                17.40,
                17.80,
                18.00,
                18.10,
                16.40,
                17.40,
                18.20,
                18.70,
                19.00,
                19.10,
                16.60,
                17.70,
                18.50,
                19.10,
                19.40,
                19.60,
                16.80,
                17.90,
                18.70,
                19.40,
                19.70,
                20.00
            },
            // Index 12
            {
                12.00,
                12.80,
                13.40,
                13.70,
                13.70,
                13.80,
                14.10,
                15.00,
                15.70,
                16.10,
                16.30,
                16.30,
                15.00,
                16.00,
                16.80,
                17.30,
                17.50,
                17.60,
                15.90,
                16.90,
                17.80,
                18.40,
                18.70,
                18.90,
                16.20,
                17.30,
                18.20,
                18.90,
                19.20,
                19.50,
                16.50,
                17.60,
                18.50,
                19.30,
                19.60,
                20.00
            },
            // Index 11
            {
                11.00,
                11.90,
                12.50,
                12.80,
                12.90,
                12.90,
                13.30,
                14.30,
                15.00,
                15.40,
                15.60,
                15.70,
                14.40,
                15.40,
                16.20,
                16.80,
                17.00,
                17.10,
                15.30,
                16.40,
                17.30,
                18.00,
                18.40,
                18.60,
                15.80,
                16.90,
                17.80,
                18.60,
                19.00,
                19.30,
                16.10,
                17.30,
                18.30,
                19.10,
                19.60,
                20.00
            },
            // Index 10
            {
                10.00,
                10.90,
                11.50,
                11.90,
                12.00,
                12.00,
                12.50,
                13.50,
                14.20,
                14.80,
                14.90,
                15.00,
                13.70,
                14.70,
                15.60,
                16.20,
                16.50,
                16.60,
                14.80,
                15.90,
                16.90,
                17.70,
                18.00,
                18.30,
                15.30,
                16.50,
                17.50,
                18.40,
                18.80,
                19.20,
                15.80,
                17.00,
                18.10,
                19.00,
                19.50,
                20.00
            },
            // Index 9
            {
                9.00,
                9.90,
                10.60,
                11.00,
                11.10,
                11.10,
                11.60,
                12.70,
                13.50,
                14.00,
                14.20,
                14.30,
                12.90,
                14.00,
                14.90,
                15.60,
                15.90,
                16.10,
                14.20,
                15.40,
                16.40,
                17.20,
                17.60,
                18.00,
                14.90,
                16.10,
                17.10,
                18.10,
                18.50,
                19.00,
                15.50,
                16.70,
                17.80,
                18.90,
                19.40,
                20.00
            },
            // Index 8
            {
                8.00,
                8.90,
                9.60,
                10.10,
                10.20,
                10.20,
                10.80,
                11.80,
                12.70,
                13.20,
                13.50,
                13.60,
                12.20,
                13.30,
                14.20,
                15.00,
                15.30,
                15.50,
                13.70,
                14.90,
                15.90,
                16.80,
                17.20,
                17.60,
                14.40,
                15.70,
                16.80,
                17.70,
                18.30,
                18.80,
                15.20,
                16.50,
                17.60,
                18.70,
                19.40,
                20.00
            },
            // Index D
            {
                11.9,
                13.00,
                13.60,
                14.10,
                14.30,
                14.40,
                13.40,
                14.70,
                15.40,
                16.10,
                16.50,
                16.70,
                14.00,
                15.40,
                16.20,
                17.10,
                17.50,
                17.90,
                14.40,
                15.90,
                16.80,
                17.90,
                18.40,
                19.00,
                14.60,
                16.00,
                17.00,
                18.10,
                18.80,
                19.50,
                14.70,
                16.20,
                17.10,
                18.40,
                19.10,
                20.00
            },
            // Index E
            {
                12.7,
                13.60,
                14.10,
                14.50,
                14.60,
                14.70,
                14.30,
                15.40,
                15.90,
                16.50,
                16.70,
                16.90,
                15.00,
                16.10,
                16.80,
                17.50,
                17.80,
                18.00,
                15.50,
                16.70,
                17.40,
                18.30,
                18.70,
                19.10,
                15.70,
                16.90,
                17.70,
                18.60,
                19.10,
                19.60,
                15.80,
                17.10,
                17.80,
                18.80,
                19.40,
                20.00
            }
        };

        /// <summary>
        ///     Konstruktor der Klasse UgrCalculation
        /// </summary>
        /// <param name="data">IPhotometryData interface</param>
        /// <param name="shr">einen Member der Aufzählung {UgrShr}</param>
        /// <param name="flux">Lichtstrom in lm; bei 0 wird der Gesamtlichtstrom der Lichtverteilung verwendet</param>
        /// <param name="height">Beobachtungshöhe in m</param>
        public UgrCalculation(IPhotometryData data, UgrShr shr, double flux, double height = 2.0)
        {
            _data                   = data;
            // Only element 0 of Leos is used. An empty list fails here with an index exception
            // before any other state is set.
            _ld                     = data.ReadModel.Leos[0].Photometry.LightDistribution;
            _leo                    = data.ReadModel.Leos[0];
            // Any UgrShr value other than UgrShr133 selects 0.25.
            _shr                    = shr == UgrShr.UgrShr133 ? 1.0 : 0.25;
            _height                 = height;
            // A flux that IsZero accepts is replaced by the distribution's total flux. Each result
            // value later gains 8 · log10(flux / Std.ReferenceFlux), so a flux equal to the
            // reference adds nothing.
            _flux                   = !flux.IsZero() ? flux : _ld.TotalFlux;
            // Grid side = 2 · floor(MaxDimension / spacing in metres). Example: shr 0.25 at height
            // 2 gives floor(12 / 0.5) = 24, so 48; shr 1.0 at height 2 gives floor(12 / 2) = 6, so
            // 12. A spacing above 12 m gives 0. A height of 0 makes the quotient infinite, and
            // Convert.ToInt32 throws OverflowException.
            _luminaireCount         = Convert.ToInt32(Math.Floor(MaxDimension / (_shr * _height)) * 2.0);
            // Each grid holds _luminaireCount² cells, e.g. 48 × 48 = 2304. Every cell is written
            // by CalculateLuminanceValues, so the default zeros never survive.
            _luminancesForEndwise   = new double[_luminaireCount * _luminaireCount];
            _luminancesForCrosswise = new double[_luminaireCount * _luminaireCount];
            // Sized by CountOfUgrEntries. CalculateUncorrectedUgrResults writes index dimension *
            // CountOfReflections + reflection, so that count has to cover every dimension and
            // reflection pair.
            _uncorrectedUgrValues   = new Dictionary<ViewDirection, double[]>
                                      {
                                          {
                                              ViewDirection.AgainstLightDirection, new double[UgrTableSize.CountOfUgrEntries]
                                          },
                                          {
                                              ViewDirection.CrosswiseView, new double[UgrTableSize.CountOfUgrEntries]
                                          }
                                      }; // ungecorrecte Ugr-Value für Quer- und Längsrichtung
            // Presized from the grid size so the cache does not have to grow while the grids are
            // being filled.
            _projectedAreaCache = new Dictionary<(double, double), double>(_luminaireCount * _luminaireCount * 4);
        }

        /// <summary>
        ///     ctor der Klasse UgrCalculation mit eingabe einer Reflexionstabelle
        /// </summary>
        /// <param name="data">IPhotometryData interface</param>
        /// <param name="shr">ein Element vom {UgrShr}</param>
        /// <param name="flux">Lichtstrom in lm</param>
        /// <param name="reflections">Reflextionswertetabelle</param>
        /// <param name="height">optionaler Parameter für die Beobachtungshöhe</param>
        public UgrCalculation(IPhotometryData data, UgrShr shr, double flux, double[,] reflections, double height = 2.0) : this(data, shr, flux, height)
        {
            // Runs after the chained constructor has finished, replacing only the reflectance
            // table. The supplied array is kept by reference, and its rows are read as [n, 0..2]
            // for n below CountOfReflections.
            Reflections = reflections;
        }

        /// <summary>
        /// Returns the shared DefaultDistanceFactor array. Only its length matters to the
        /// calculation.
        /// </summary>
        public double[] DistanceFactor { get; } = DefaultDistanceFactor;                                                                 // Abstand zwischen den Luminaeren in Vielfachen der Beobachtungshöhe

        /// <summary>
        /// Returns the shared DefaultDimensions array; all instances read the same one, so changing
        /// an element affects every calculation.
        /// </summary>
        public int[,] Dimensions { get; } = DefaultDimensions;                                                                           // Raumgroesse in Vielfachen der Höhe

        /// <summary>
        ///     Erhalten der UGR-Tabelleergebnisse.
        /// </summary>
        public IUgrTableResults GetUgrTableResults()
        {
            // A new result object per call, so two callers never share one. Its ReferenceFlux is
            // the flux fixed in the constructor.
            UgrTableResults results = new UgrTableResults(_flux);

            // The grids depend only on constructor inputs, so they are filled once.
            // CalculateUncorrectedUgrResults must come after, because it sums these grids.
            if (!_luminancesCalculated)
            {
                CalculateLuminanceValues();
                _luminancesCalculated = true;
            }

            // Uncorrected values do not use Reflections, and Reflections cannot be replaced after
            // construction, so these values are cached as well.
            if (!_uncorrectedUgrCalculated)
            {
                CalculateUncorrectedUgrResults();
                _uncorrectedUgrCalculated = true;
            }

            // These three steps only read the cached grids or uncorrected values and only write
            // into results, so their order among themselves does not change the outcome.
            CalculateCorrectedUgrResults(results);
            CalculateStandardVariations(results);
            CalculateCorrectionSummands(results);
            return results;
        }

        /// <summary>
        ///     Berechnung sämtlicher leuchtdichten
        /// </summary>
        private void CalculateLuminanceValues()
        {
            // Distance in metres between neighbouring luminaires. luminaires is half the grid
            // side, that is, the number of columns on each side of the centre line.
            double   space      = _shr * _height;                // Abstand zwischen den Luminaeren
            double   luminaires = _luminaireCount / 2.0;         // Anzahl der Luminaeren
            // Each xi fills two mirrored columns of every row: positiveSideId is column luminaires
            // + xi and negativeSideId is column luminaires - 1 - xi. With a side of 48, xi = 0
            // writes columns 24 and 23 and xi = 23 writes 47 and 0, so every cell is set exactly
            // once.
            for (int xi = 0; xi < luminaires; xi++)
            {
                // x is the across offset from the observer and y the along offset. Both start at
                // _shr metres and grow by space per step, so y is never 0 for a positive _shr and
                // the divisions by y below are defined.
                double x = _shr + xi * space;
                for (int yj = 0; yj < _luminaireCount; yj++)
                {
                    double y                      = _shr + yj * space;
                    int    positiveSideId = (int)(_luminaireCount * yj + (luminaires + xi));
                    int    negativeSideId = (int)(_luminaireCount * yj + (luminaires - 1 - xi));
                    bool   hasValidIndex          = true;
                    // PositionIdx receives the height-to-along ratio and the across-to-along
                    // ratio. When it reports no valid index, all four mirrored cells get 0 so they
                    // add nothing to later sums.
                    double positionIndex          = PositionIdx.Get(_height / y, x / y, ref hasValidIndex);
                    if (hasValidIndex)
                    {
                        // Squared straight-line distance from the eye to the luminaire, with the
                        // observer height as the third component.
                        double distXYSqr      = y * y + x * x + _height * _height;
                        // Vertical angle in degrees from the downward axis, atan(horizontal
                        // distance / height). langSideAngle1 is the horizontal angle atan(x / y),
                        // between 0 and 90 degrees because x and y are positive.
                        double verticalAngle1 = Math.Atan(Math.Sqrt(y * y + x * x) / _height).ToDegree();
                        double langSideAngle1 = Math.Atan(x / y).ToDegree();
                        // The crosswise grid uses plane angles 360 - a for the positive column and
                        // a for the negative one. The endwise grid uses 90 - a and 90 + a.
                        // Example: a = 30 gives 330 and 30 crosswise, and 60 and 120 endwise.
                        double lightangle     = 360.0 - langSideAngle1;
                        // All four calls share the same vertical angle, squared distance and
                        // positionIndex; only the plane angle differs, so mirrored cells can
                        // differ only through the distribution and the projected area.
                        double luminance      = GetDirectLuminance(lightangle, verticalAngle1,       distXYSqr, positionIndex);
                        _luminancesForCrosswise[positiveSideId] = luminance;
                        luminance                                       = GetDirectLuminance(langSideAngle1, verticalAngle1,       distXYSqr, positionIndex);
                        _luminancesForCrosswise[negativeSideId] = luminance;
                        lightangle                                      = 90.0 - langSideAngle1;
                        luminance                                       = GetDirectLuminance(lightangle, verticalAngle1, distXYSqr, positionIndex);
                        _luminancesForEndwise[positiveSideId]   = luminance;
                        lightangle                                      = 90.0 + langSideAngle1;
                        luminance                                       = GetDirectLuminance(lightangle, verticalAngle1, distXYSqr, positionIndex);
                        _luminancesForEndwise[negativeSideId]   = luminance;
                    }
                    else
                    {
                        _luminancesForEndwise[negativeSideId]   = 0.0;
                        _luminancesForEndwise[positiveSideId]   = 0.0;
                        _luminancesForCrosswise[negativeSideId] = 0.0;
                        _luminancesForCrosswise[positiveSideId] = 0.0;
                    }
                }
            }
        }

        /// <summary>
        ///     die Korrekturelemente bestimmen
        /// </summary>
        private void CalculateCorrectionSummands(UgrTableResults ugrResults)
        {
            // Builds two 6 × 6 tables of uncorrected-style values, with room sizes 2, 3, 4, 6, 8
            // and 12 on both axes, then matches each table against the standard rows.
            double[] tableCrosswise                           = new double[36];
            double[] tableEndwise                             = new double[36];
            // Normaliser ReferenceFlux / (10π · spacing²), the same value as lum in
            // CalculateUncorrectedUgrResults, so both methods produce comparable numbers.
            double   eye                                      = 1.0 / Math.Pow(_shr * _height,  2) * Std.ReferenceFlux / (10.0 * Math.PI);
            // space converts a dimension into a column count, and rowsPerUnit doubles it for rows.
            // Example: shr 0.25 at height 2 gives 2 and 4. Dimension 2 then means 4 columns per
            // side and 8 rows; dimension 12 means 24 columns and 48 rows.
            double   space                                    = 1.0 / (_shr * _height);
            double   rowsPerUnit                                 = space * 2.0;
            // Half the grid side: the centre line between the mirrored column pairs, and the cap
            // on columns per side.
            int      lang                                     = _luminaireCount / 2;
            double   luminanceSumForEndwiseView               = 0.0;
            double   luminanceSumForCrosswiseView             = 0.0;
            int      stdTableIndex;
            double correction;
            for (int yholeIdx = 0; yholeIdx < 6; yholeIdx++)
            {
                // Columns summed on each side of the centre, capped at half the grid. The bound
                // stays a double, so the loop below admits ceiling(bound) columns: 1.5 lets in
                // columns 0 and 1, whereas CalculateUncorrectedUgrResults truncates.
                double   langSideMeasure         = Math.Min(Dimensions[yholeIdx, 1] * space, lang);
                for (int xholeIdx = 0; xholeIdx < 6; xholeIdx++)
                {
                    // Row bound, capped at the full grid side; also a double, so it rounds up in
                    // the loop just like the column bound.
                    double   rowCount = Math.Min(Dimensions[xholeIdx, 1] * rowsPerUnit, _luminaireCount);
                    // Both sums restart for every table cell, so each cell covers one room size
                    // only.
                    luminanceSumForEndwiseView   = 0.0;
                    luminanceSumForCrosswiseView = 0.0;
                    for (int xPosIdx = 0; xPosIdx < langSideMeasure; xPosIdx++)
                    {
                        for (int yPosIdx = 0; yPosIdx < rowCount; yPosIdx++)
                        {
                            // The same mirrored cell pair as in CalculateLuminanceValues: column
                            // lang + xPosIdx on one side and lang - 1 - xPosIdx on the other, in
                            // row yPosIdx.
                            int positiveSideId = _luminaireCount * yPosIdx + lang + xPosIdx;
                            int negativeSideId = _luminaireCount * yPosIdx + (lang - 1 - xPosIdx);
                            luminanceSumForEndwiseView   += _luminancesForEndwise[negativeSideId] + _luminancesForEndwise[positiveSideId];
                            luminanceSumForCrosswiseView += _luminancesForCrosswise[negativeSideId] + _luminancesForCrosswise[positiveSideId];
                        }
                    }
                    // A zero sum stays 0, because Log10 of zero would give -Infinity. Otherwise
                    // the cell becomes 8 · log10(sum / 4 / eye).
                    if (!luminanceSumForEndwiseView.IsZero())
                    {
                        luminanceSumForEndwiseView = 8.0 * Math.Log10(luminanceSumForEndwiseView * 0.25 / eye);
                    }
                    if (!luminanceSumForCrosswiseView.IsZero())
                    {
                        luminanceSumForCrosswiseView = 8.0 * Math.Log10(luminanceSumForCrosswiseView * 0.25 / eye);
                    }

                    // Entry index xholeIdx * 6 + yholeIdx: the row follows the row-count size and
                    // the column follows the column-count size. This is the same flat order
                    // CalculateError reads.
                    tableCrosswise[xholeIdx * 6 + yholeIdx] = luminanceSumForCrosswiseView;
                    tableEndwise[xholeIdx * 6 + yholeIdx]   = luminanceSumForEndwiseView;
                }
            }

            // The crosswise table is stored under AgainstLightDirection and the endwise one under
            // CrosswiseView, the same pairing used for the UGR values and the variations.
            if (GetStdTableIndexAndCorrectionAddend(tableCrosswise, out stdTableIndex, out correction))
            {
                double correctionSummand =  correction;
                // Shifts the correction to the flux in use: equal fluxes add 0, and ten times the
                // reference flux adds 8.
                correctionSummand += 8.0 * Math.Log10(ugrResults.ReferenceFlux / Std.ReferenceFlux);
                ugrResults.StdTableIndicies[ViewDirection.AgainstLightDirection] = stdTableIndex;
                ugrResults.CorrectionSummands[ViewDirection.AgainstLightDirection] = correctionSummand;
            }
            else
            {
                // -1 marks that no standard row matched; UgrTableResults prints it as ---- and the
                // summand stays 0.
                ugrResults.StdTableIndicies[ViewDirection.AgainstLightDirection] = -1;
                ugrResults.CorrectionSummands[ViewDirection.AgainstLightDirection] = 0;
            }

            if (GetStdTableIndexAndCorrectionAddend(tableEndwise, out stdTableIndex, out correction))
            {
                double correctionSummand =  correction;
                correctionSummand += 8.0 * Math.Log10(ugrResults.ReferenceFlux / Std.ReferenceFlux);
                ugrResults.StdTableIndicies[ViewDirection.CrosswiseView] = stdTableIndex;
                ugrResults.CorrectionSummands[ViewDirection.CrosswiseView] = correctionSummand;
            }
            else
            {
                ugrResults.StdTableIndicies[ViewDirection.CrosswiseView] = -1;
                ugrResults.CorrectionSummands[ViewDirection.CrosswiseView] = 0;
            }
        }

        /// <summary>
        ///     Abweichungen der UGR-Werte für die Leuchtenabstände
        /// </summary>
        private void CalculateStandardVariations(UgrTableResults results)
        {
            // For each spacing step, idx takes 4, 6 and 8. The pass samples the grid on a
            // sub-lattice with stride idx at tableSize = idx · idx / 2 different offsets, which is
            // 8, 18 and 32.
            for (int distanceIndex = 0; distanceIndex < DistanceFactor.Length; distanceIndex++)
            {
                int idx       = distanceIndex * 2 + 4;
                // luminaire is how many stride steps fit along the grid side. With a side of 48
                // and idx 4 it is 12, and each offset sums 11 × 11 = 121 cells. At 1 or less
                // nothing is summed and both variations come out 0, e.g. a side of 12 with idx 8.
                int luminaire = _luminaireCount / idx;
                int tableSize = idx * (idx / 2);
                double[] crosswiseViewSum = new double [tableSize];
                double[] endwiseViewSum   = new double [tableSize];
                for (int i = 0; i < tableSize; i++)
                {
                    crosswiseViewSum[i] = 0;
                    endwiseViewSum[i]   = 0;
                }

                // accessIdx runs from 0 to tableSize - 1 in (x, y) order. The offset picks the
                // starting row x and column y, and the inner loops step both by idx.
                int accessIdx = 0;
                for (int x = 0; x < idx; x++)
                {
                    for (int y = 0; y < idx / 2; y++)
                    {
                        for (int id = 0; id < luminaire - 1; id++)
                        {
                            for (int i2 = 0; i2 < luminaire - 1; i2++)
                            {
                                int xPos = y + id * idx;
                                int yPos = x + i2 * idx;
                                crosswiseViewSum[accessIdx] += _luminancesForCrosswise[yPos * _luminaireCount + xPos];
                                endwiseViewSum[accessIdx]   += _luminancesForEndwise[yPos * _luminaireCount + xPos];
                            }
                        }
                        accessIdx++;
                    }
                }

                // Max, min and mean over all offsets, kept separately for each orientation.
                double maxEndwise = double.NegativeInfinity;
                double maxCross   = double.NegativeInfinity;
                double minEndwise = double.PositiveInfinity;
                double minCross   = double.PositiveInfinity;
                double sumEndwise = 0.0;
                double sumCross   = 0.0;
                for (int countIdx = 0; countIdx < tableSize; countIdx++)
                {
                    sumCross += crosswiseViewSum[countIdx];

                    if (crosswiseViewSum[countIdx] > maxCross)
                    {
                        maxCross = crosswiseViewSum[countIdx];
                    }

                    if (crosswiseViewSum[countIdx] < minCross)
                    {
                        minCross = crosswiseViewSum[countIdx];
                    }

                    sumEndwise += endwiseViewSum[countIdx];

                    if (endwiseViewSum[countIdx] > maxEndwise)
                    {
                        maxEndwise = endwiseViewSum[countIdx];
                    }

                    if (endwiseViewSum[countIdx] < minEndwise)
                    {
                        minEndwise = endwiseViewSum[countIdx];
                    }
                }

                // The sums become means over the offsets, which are the reference the extremes are
                // compared with.
                sumCross   /= tableSize;
                sumEndwise /= tableSize;
                // Extremes of zero are raised to double.Epsilon so Log10 of extreme / mean stays
                // finite instead of becoming -Infinity.
                if (maxCross.IsZero())
                {
                    maxCross = double.Epsilon;
                }

                if (minCross.IsZero())
                {
                    minCross = double.Epsilon;
                }

                if (maxEndwise.IsZero())
                {
                    maxEndwise = double.Epsilon;
                }

                if (minEndwise.IsZero())
                {
                    minEndwise = double.Epsilon;
                }

                // Pair slots 0/1, 2/3 and 4/5 belong to the three spacing steps: first 8 ·
                // log10(max / mean), then 8 · log10(min / mean). Example: a max of 1.5 × mean
                // gives about +1.41, and a min of 0.5 × mean about -2.41.
                int idxOfVariations = distanceIndex * 2;
                // A mean that IsZero accepts writes 0 to both slots instead of dividing by it. The
                // crosswise results go under AgainstLightDirection and the endwise ones under
                // CrosswiseView.
                if (!sumCross.IsZero())
                {
                    results.Variations[ViewDirection.AgainstLightDirection][idxOfVariations] = 8.0 * Math.Log10(maxCross / sumCross);
                    results.Variations[ViewDirection.AgainstLightDirection][idxOfVariations + 1] = 8.0 * Math.Log10(minCross / sumCross);
                }
                else
                {
                    results.Variations[ViewDirection.AgainstLightDirection][idxOfVariations] = 0.0;
                    results.Variations[ViewDirection.AgainstLightDirection][idxOfVariations + 1] = 0.0;
                }

                if (!sumEndwise.IsZero())
                {
                    results.Variations[ViewDirection.CrosswiseView][idxOfVariations] = 8.0 * Math.Log10(maxEndwise / sumEndwise);
                    results.Variations[ViewDirection.CrosswiseView][idxOfVariations + 1] = 8.0 * Math.Log10(minEndwise / sumEndwise);
                }
                else
                {
                    results.Variations[ViewDirection.CrosswiseView][idxOfVariations] = 0.0;
                    results.Variations[ViewDirection.CrosswiseView][idxOfVariations + 1] = 0.0;
                }
            }
        }

        /// <summary>
        ///     Die Gesamtberechnungen von korrigierten Ugr Werten
        /// </summary>
        private void CalculateCorrectedUgrResults(UgrTableResults results)
        {
            // Utilization factors come from the flux code that CieMethod derives from the same
            // photometry data; it is built once per call and reused for every room and
            // reflectance.
            UtilizationFactor utilizationFactor     = new UtilizationFactor(new CieMethod().GetFluxCode(_data,  0.0));
            int dimension = 0;
            while (dimension < UgrTableSize.CountOfDimensions)
            {
                double roomX = Dimensions[dimension,  0] * _height;
                double roomY                 = Dimensions[dimension,  1] * _height;
                // Room index = X · Y / ((X + Y) · h). The height cancels, leaving dx · dy / (dx +
                // dy) from the dimension row. Example: {4, 8} gives 32 / 12 ≈ 2.67, and {2, 2}
                // gives 1.0.
                double roomIndex= (roomX * roomY / (roomX + roomY)) / _height;
                int n = 0;
                while (n < UgrTableSize.CountOfReflections)
                {
                    const double zeroCeilingReflectance     = 0.0,
                                 zeroWallReflectance    = 0.0,
                                 zeroWorkplaneReflectance = 0.0;
                    // The first call uses the row's reflectances and keeps only its last out
                    // value. The second call repeats it with every reflectance at zero, and its
                    // first out value is discarded as well.
                    utilizationFactor.CalculateUtilizationFactors(0,
                                                                  roomIndex,
                                                                  Reflections[n, 0],
                                                                  Reflections[n, 1],
                                                                  Reflections[n, 2],
                                                                  out var ceilingfactorSum,
                                                                  out _,
                                                                  out double utilizationFactorHK);
                    utilizationFactor.CalculateUtilizationFactors(0,
                                                                  roomIndex,
                                                                  zeroCeilingReflectance,
                                                                  zeroWallReflectance,
                                                                  zeroWorkplaneReflectance,
                                                                  out ceilingfactorSum,
                                                                  out _,
                                                                  out double utilizationFactorZK);
                    // Combines both factors as 5 · (1 + third reflectance) · HK − 5 · ZK. Its 8 ·
                    // log10 is subtracted from the uncorrected value. A combination of zero or
                    // below makes Math.Log10 return -Infinity or NaN, and that flows into the
                    // value.
                    double sumUtilizationFactorCM2                           = 5.0 * (1.0 + Reflections[n, 2]) * utilizationFactorHK - 5.0 * utilizationFactorZK;
                    // The same dimension * CountOfReflections + n layout as the uncorrected
                    // values, so the entries line up one to one.
                    int    accessFactorIdx                                   = dimension * UgrTableSize.CountOfReflections + n;
                    results.UgrValues[ViewDirection.CrosswiseView][accessFactorIdx] = _uncorrectedUgrValues[ViewDirection.CrosswiseView][accessFactorIdx]    - 8.0 * Math.Log10(sumUtilizationFactorCM2);
                    results.UgrValues[ViewDirection.AgainstLightDirection][accessFactorIdx] = _uncorrectedUgrValues[ViewDirection.AgainstLightDirection][accessFactorIdx] - 8.0 * Math.Log10(sumUtilizationFactorCM2);
                    // Adds the flux term 8 · log10(flux / Std.ReferenceFlux) after the reflectance
                    // correction, so equal fluxes leave the value unchanged.
                    results.UgrValues[ViewDirection.CrosswiseView][accessFactorIdx] += 8.0                                   * Math.Log10(results.ReferenceFlux / Std.ReferenceFlux);
                    results.UgrValues[ViewDirection.AgainstLightDirection][accessFactorIdx] += 8.0 * Math.Log10(results.ReferenceFlux / Std.ReferenceFlux);
                    n++;
                }

                dimension++;
            }
        }

        /// <summary>
        ///     Berechnung der unkorrigierten Ugr Ergebnisse
        /// </summary>
        private void CalculateUncorrectedUgrResults()
        {
            // Normaliser ReferenceFlux / (10π · spacing²). Each sum is divided by 4 and by this
            // value before 8 · log10 is taken.
            double lum         = 1.0 / Math.Pow(_shr * _height, 2) * Std.ReferenceFlux / (10.0 * Math.PI);
            // langSideMea turns a dimension into a column count per side, and rowsPerUnit doubles
            // it for rows. Example: shr 0.25 at height 2 gives 2 and 4, so {4, 6} sums 8 columns
            // on each side and min(24, grid side) rows.
            double langSideMea = 1.0 / (_shr * _height);
            double rowsPerUnit        = langSideMea * 2.0;
            int    lang        = _luminaireCount / 2;
            double luminanceSumForEndwiseView      = 0.0;
            double luminanceSumForCrosswiseView    = 0.0;
            int    dimension   = 0;
            while (dimension < UgrTableSize.CountOfDimensions)
            {
                // The cast truncates. Because no dimension exceeds MaxDimension, the column count
                // stays within half the grid; rows are capped at the grid side on the next line.
                int langSideMeasurements = (int) (Dimensions[dimension, 0] * langSideMea);
                int rowCount       = Math.Min((int) (Dimensions[dimension, 1] * rowsPerUnit), _luminaireCount);
                luminanceSumForEndwiseView   = 0.0;
                luminanceSumForCrosswiseView = 0.0;
                for (int qu = 0; qu < langSideMeasurements; qu++)
                {
                    for (int flq = 0; flq < rowCount; flq++)
                    {
                        // xPos and yPos are the right and left cells of the mirrored pair in row
                        // flq, with the same layout CalculateLuminanceValues wrote.
                        int xPos = _luminaireCount * flq + lang + qu;
                        int yPos = _luminaireCount * flq + (lang - 1 - qu);
                        luminanceSumForEndwiseView   += _luminancesForEndwise[yPos] +  _luminancesForEndwise[xPos];
                        luminanceSumForCrosswiseView += _luminancesForCrosswise[yPos] + _luminancesForCrosswise[xPos];
                    }
                }
                // Zero sums stay 0 rather than going through Log10, which would give -Infinity.
                if (!luminanceSumForEndwiseView.IsZero())
                {
                    luminanceSumForEndwiseView =  8.0 * Math.Log10(luminanceSumForEndwiseView   * 0.25 / lum);
                }

                if (!luminanceSumForCrosswiseView.IsZero())
                {
                    luminanceSumForCrosswiseView =  8.0 * Math.Log10(luminanceSumForCrosswiseView * 0.25 / lum);
                }
                // The uncorrected value ignores reflectances, so the same number is copied into
                // every reflection slot of this dimension. The endwise sum goes under
                // CrosswiseView and the crosswise sum under AgainstLightDirection.
                int i2 = 0;
                while (i2 < UgrTableSize.CountOfReflections)
                {
                    int iOfReflections      = dimension * UgrTableSize.CountOfReflections + i2;
                    _uncorrectedUgrValues[ViewDirection.CrosswiseView][iOfReflections] = luminanceSumForEndwiseView;
                    _uncorrectedUgrValues[ViewDirection.AgainstLightDirection][iOfReflections] = luminanceSumForCrosswiseView;
                    i2++;
                }
                dimension++;
            }
        }

        /// <summary>
        ///     Korrekturfaktor und Fehler gegenüber einer Standardtabelle bestimmen
        /// </summary>
        private void CalculateError(double[] table,
                                    int      stdTableIndex,
                                    out double      correctionFactor,
                                    out double      error)
        {
            // Compares the 36 entries with one standard row. It returns the midpoint of the
            // differences as the correction and half their spread as the error. Example:
            // differences from 0.8 to 1.6 give correction 1.2 and error 0.4, so after shifting by
            // 1.2 no entry is off by more than 0.4.
            double minDifference = double.PositiveInfinity,
                   maxDifference = double.NegativeInfinity;
            for (int yTemp = 0; yTemp < 6; yTemp++)
            {
                for (int xTemp = 0; xTemp < 6; xTemp++)  // Zusammengesetztes loopindex
                {
                    int    xyTemp   = yTemp * 6 + xTemp;
                    double difference = table[xyTemp]      - _standardTables[stdTableIndex, xyTemp];
                    if (difference > maxDifference)
                    {
                        maxDifference = difference;
                    }

                    if (difference < minDifference)
                    {
                        minDifference = difference;
                    }
                }
            }

            correctionFactor = (minDifference + maxDifference) / 2.0;
            error            = Math.Abs((maxDifference - minDifference) / 2.0);
        }

        /// <summary>
        ///     Index der Standardtabelle und Korrektursummand suchen.
        /// </summary>
        private bool GetStdTableIndexAndCorrectionAddend(double[] table, out int stdTableIndex, out double correctionSummande)
        {
            // Finds the table's range. stdTableIndex is borrowed here as the scratch position
            // 0..35 and is overwritten when the search below finds a match.
            double minValue = double.PositiveInfinity,
                    maxValue = double.NegativeInfinity;
            stdTableIndex = 0;
            for (int i = 0; i < 6; i++)
            {
                for (int j =  0; j < 6; j++)       // Zusammengesetztes loopindex
                {
                     stdTableIndex = i * 6 + j;
                    if (table[stdTableIndex] > maxValue)
                    {
                        maxValue = table[stdTableIndex];
                    }
                    if (table[stdTableIndex] < minValue)
                    {
                        minValue = table[stdTableIndex];
                    }
                }
            }

            correctionSummande = 0.0;
            // A table whose floored spread exceeds 14 is rejected at once with correction 0, and
            // callers then store -1. A spread of 14.9 still passes, because its floor is 14.
            if (Math.Floor(Math.Abs(maxValue - minValue)) > 14.0)
            {
                return false;
            }

            // Tries each standard row and keeps the one with the smallest error; the strict <
            // keeps the earlier row on ties. Example: a table equal to the all-20 row plus 1.3
            // everywhere gives error 0 at index 0 and correction 1.3.
            double error                                    = double.PositiveInfinity;
            int    currentStdTableIndex;
            for (currentStdTableIndex = 0; currentStdTableIndex < CountOfStdTables - 1; currentStdTableIndex++)
            {
                double correctionFactor,err;
                CalculateError(table,currentStdTableIndex, out correctionFactor, out err);
                if (err < error)
                {
                    stdTableIndex = currentStdTableIndex;
                    correctionSummande = correctionFactor;
                    error          = err;
                }
            }
            // A match counts only if the best error is below 1.0. On false, the index and
            // correction still hold the best candidate, but callers replace them with -1 and 0.
            return error < 1.0;
        }

        /// <summary>
        ///     Berechnung von den Helligkeitsinhalt der direkten Elemente
        /// </summary>
        private double GetDirectLuminance(double planeAngle, double verticalAngle, double squaredDistance, double positionIndex)
        {
            // GetLuminance is evaluated at the reference flux with linear interpolation, and its
            // result is squared below.
            double intensity = _data.Calculations.GetLuminance(_leo, InterpolationType.Linear, planeAngle, verticalAngle, Std.ReferenceFlux);
            var key = (planeAngle, verticalAngle);
            // Only the projected area is cached. The GetLuminance value above is fetched again on
            // every call.
            if (!_projectedAreaCache.TryGetValue(key, out double projectedArea))
            {
                projectedArea = _leo.GetProjectedArea(planeAngle, verticalAngle);
                _projectedAreaCache[key] = projectedArea;
            }
            // Result = value² · projected area / squared distance / positionIndex². Example: value
            // 2, area 0.5, squared distance 8 and positionIndex 2 give 4 · 0.0625 / 4 = 0.0625.
            double luminance =  projectedArea / squaredDistance;                                //Teil 1
                   luminance = intensity * intensity * luminance / (positionIndex * positionIndex);                 // Teil 2
            return luminance;
        }
    }
}

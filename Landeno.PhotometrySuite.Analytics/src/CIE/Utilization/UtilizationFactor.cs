/*
 * Holds a luminaire flux code beside two static tables: RiTable with twelve ascending values, and
 * GmTable with four rows of twelve columns, the same count as RiTable.
 */
using Landeno.PhotometrySuite.Analytics.Abstractions;
using System.Diagnostics.CodeAnalysis;

namespace Landeno.PhotometrySuite.Analytics.CIE.Utilization;

internal class UtilizationFactor
{
    private static readonly double[] RiTable =
    [
        0.6, // index 0
        0.8,
        1,
        1.25,
        1.5,
        2,
        2.5,
        3,
        4,
        5,
        10,
        20 // index 11
    ];

    // G value table (by CIE method)
    private static readonly int[,] GmTable =
    {
        {943, 752, 636, 510, 429, 338, 301, 282, 256, 245, 222, 186},
        {-318, -33, 120, 238, 274, 263, 190, 118, -5, -95, -279, -311},
        {145, 82, 89, 131, 202, 343, 469, 562, 682, 745, 780, 651},
        {-27, -16, -15, -16, -18, -14, -2, 16, 61, 108, 297, 499},
    };

    /// <summary>
    /// Highest valid index into RiTable's twelve entries, not the entry count.
    /// </summary>
    private const int RiValuesCount = 11; // 0...11

    private readonly FluxCode _fluxes;


    public UtilizationFactor(FluxCode fluxes)
        => _fluxes = fluxes;
}

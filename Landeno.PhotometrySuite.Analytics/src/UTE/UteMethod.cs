/*
 * Derives a UTE classification string from a luminaire's flux fractions. TryGetUTEClass checks the
 * data and computes direct and indirect fractions against the standard reference flux. When there
 * is a direct part, it narrows the candidate classes in up to three stages: the first UTE flux
 * against RangeForF1, then the sum of the first two against RangeForF1F2, then the sum of all
 * three against RangeForF1F2F3. The class number that survives becomes a letter in the text built
 * by GetUteNotation. The two protected virtual methods supply the fluxes and the distribution
 * calculator and can be overridden.
 */
using System;
using System.Linq;
using Landeno.PhotometrySuite.Analytics.Abstractions;
using Landeno.PhotometrySuite.Core.Enums;
using Landeno.PhotometrySuite.Core.Interfaces;
using Landeno.PhotometrySuite.Core.MathFunctions;

namespace Landeno.PhotometrySuite.Analytics.UTE;

public class UteMethod : IUteMethod
{
    private const int ClassCount = 10;
    private const int MaxClassIdx = 0;
    private const int MinClassIdx = 9;
    private const double MaxRelativeLuminousFlux = 1000d; // 1000 as this number is independent of the measured flux in lm, rather lx, etc.
    /// <summary>
    /// Each row is a class (row 0 is class 1) holding an upper bound then a lower bound, read by
    /// IsValueInRange; these are the first-stage bounds for the first UTE flux alone.
    /// </summary>
    private readonly double[,] RangeForF1 = new double[,]
                                            {
                                                {970, 830},
                                                {837, 697},
                                                {703, 563},
                                                {603, 463},
                                                {503, 363},
                                                {470, 330},
                                                {437, 297},
                                                {403, 263},
                                                {337, 197},
                                                {303, 163}
                                            };
    /// <summary>
    /// Second-stage bounds for the sum of the first two UTE fluxes, with the same row layout.
    /// </summary>
    private readonly double[,] RangeForF1F2 = new double[,]
                                              {
                                                  {1000, 897},
                                                  {1000, 863},
                                                  {970, 830},
                                                  {903,763},
                                                  {837,697},
                                                  {937, 797},
                                                  {737, 597},
                                                  {670, 530},
                                                  {737, 597},
                                                  {570, 430}
                                              };
    /// <summary>
    /// Third-stage bounds for the sum of the first three fluxes, tested only against classes that
    /// passed the second stage.
    /// </summary>
    private readonly double[,] RangeForF1F2F3 = new double[,]
                                                {
                                                    {1000, 930},
                                                    {1000,930},
                                                    {1000, 897},
                                                    {1000, 897},
                                                    {1000, 897},
                                                    {1000,930},
                                                    {970, 830},
                                                    {903, 763},
                                                    {1000,863},
                                                    {803,663}
                                                };

    private readonly System.Globalization.CultureInfo _culture = System.Globalization.CultureInfo.InvariantCulture;

    public bool TryGetUTEClass(IPhotometryData data, out string classification)
    {
        // Every false return leaves "-", since the classification is assigned only on paths that
        // return true.
        classification = "-";

        if (!ValidateData(data))
        {
            return false;
        }

        var div = GetLightDistributionCalculator(data);
        // de becomes the leading number of the notation and re the number before the T suffix.
        var de = div.IntegratedFluxes.NormalizedBelow        / Std.ReferenceFlux;
        var re = div.IntegratedFluxes.NormalizedAbove / Std.ReferenceFlux;

        // When de counts as zero at tolerance 0.01, the class stages are skipped and only the
        // indirect part is reported; for example, re 0.75 gives "0.75T".
        if (DoubleExtension.IsZero(de, 0.01)) // indirect only
        {
            classification = GetUteNotationForIndirectOnly(re);
            return true;
        }

        // The fluxes are used cumulatively: ls[0] alone, then plus ls[1], then plus ls[2].
        var ls        = GetUteFluxes(data);
        var ls1 = ls[0];
        var vector = GetClassVector(ls1);

        // A single first-stage match is final and no later stage runs.
        if (vector.Count == 1)
        {
            classification = GetUteNotation(vector.Count, vector[0], div.IntegratedFluxes.NormalizedAbove, de, re);
            return true;
        }

        var isVectorPopulated = true; // flag to signify when the vector is not empty. Important when iterating at the end of the method.
        var count             = vector.Count;
        // With no first-stage match, all ten classes are tested in the second stage.
        if (vector.Count == 0)
        {
            count             = ClassCount;
            isVectorPopulated = false;
        }

        var ls1LS2 = ls1;
        ls1LS2 += ls[1];

        var xs = new System.Collections.Generic.List<int>();
        for (var i = 0; i < count; i++)
        {
            int j;
            if (!isVectorPopulated)
            {
                j = i;
            }
            else
            {
                // vector holds 1-based class numbers, so one is subtracted to index the range
                // rows.
                j = vector[i] - 1;
            }

            var b = IsValueInRange(ls1LS2, j, this.RangeForF1F2);
            if (b)
            {
                xs.Add(j + 1);
            }
        }

        // If nothing matches in the second stage but first-stage candidates exist, the first of
        // those is used. If there were no candidates either, the method falls through with an
        // empty xs and ends at the false return. Exactly one match replaces vector and skips the
        // third stage.
        switch (xs.Count)
        {
            case 0:
                if (vector.Any())
                {
                    classification = GetUteNotation(vector.Count, vector[0], div.IntegratedFluxes.NormalizedAbove, de, re);
                    return true;
                }

                break;
            case 1:
                vector = xs;
                break;
        }

        if (xs.Count != 1)
        {
            // Several second-stage matches are narrowed by the three-flux sum, capped so that a
            // sum of 1040 becomes 1000 and still fits rows whose upper bound is 1000.
            ls1LS2 += ls[2];
            if (ls1LS2 > MaxRelativeLuminousFlux)
            {
                ls1LS2 = MaxRelativeLuminousFlux;
            }

            vector.Clear();
            foreach (var i in xs)
            {
                var b = IsValueInRange(ls1LS2, i - 1, this.RangeForF1F2F3);
                if (b)
                {
                    vector.Add(i);
                }
            }

            // If the third stage rejects every second-stage match, the lowest-numbered one is
            // kept, since xs was filled in ascending class order.
            if (vector.Count == 0 && xs.Count != 0)
            {
                vector.Add(xs[0]);
            }
        }

        if (vector.Count == 0)
        {
            return false;
        }

        // With several classes left, the lowest class number is used.
        classification = GetUteNotation(vector.Count, vector[0], div.IntegratedFluxes.NormalizedAbove, de, re);
        return true;
    }

    /// <summary>
    /// TryGetUTEClass reads indexes 0, 1 and 2 of the returned array.
    /// </summary>
    protected virtual double[] GetUteFluxes(IPhotometryData data)
    {
        return new CIE.CieMethod().GetCIELuminousFluxesForUTE(data);
    }

    protected virtual ILightDistributionCalculator GetLightDistributionCalculator(IPhotometryData data)
    {
        return (ILightDistributionCalculator)data.ReadModel.Leos[0].Photometry.LightDistribution;
    }

    private static bool ValidateData(IPhotometryData data)
    {
        if (data == null)
        {
            return false;
        }

        // Data with a zero total integrated flux is rejected before any classification work.
        if (data.Calculations.IntegratedFluxes.Sum.IsZero())
        {
            return false;
        }

        return true;
    }

    private System.Collections.Generic.List<int> GetClassVector(double uteFlux)
    {
        var vector = new System.Collections.Generic.List<int>();
        for (var i = 0; i < 10; i++)
        {
            var isInRange = this.IsValueInRange(uteFlux, i, this.RangeForF1);
            if (isInRange)
            {
                vector.Add(i + 1);
            }
        }

        return vector;
    }

    /// <summary>
    /// Tests a flux against a row's upper bound (column 0) and lower bound (column 1), both
    /// inclusive. The edge rows are open-ended: row 0 also accepts anything above its upper bound,
    /// and row 9 accepts any nonzero value below its lower bound. For example, 100 against
    /// RangeForF1 row 9 (303, 163) returns true.
    /// </summary>
    private bool IsValueInRange(double flux, int classIdx, double[,] valueRange)
    {
        if (valueRange == null)
        {
            throw new ArgumentNullException("valueRange");
        }

        if (classIdx is < 0 or > 9)
        {
            throw new ArgumentOutOfRangeException("classIdx");
        }

        var b = flux <= valueRange[classIdx, 0] && flux >= valueRange[classIdx, 1];
        if (classIdx == 0 && flux > valueRange[classIdx, 0])
        {
            return true;
        }

        if (classIdx == 9 && !flux.IsZero() && flux < valueRange[classIdx, 1])
        {
            return true;
        }

        return b;
    }

    private string GetUteNotationForIndirectOnly(double indirectEffectiveness)
    {
        // Two decimals in invariant culture, then the T marker.
        return string.Format(this._culture, "{0:F2}T", indirectEffectiveness);
    }

    private string GetUteNotation(int vectorCount, int vectorItem, double aboveFlux, double directEffectiveness, double indirectEffectiveness)
    {
        if (vectorCount == 0)
        {
            return "";
        }

        var stringBuilder = new System.Text.StringBuilder();
        stringBuilder.Append(string.Format(this._culture, "{0:F2}", directEffectiveness));
        // The class number is turned into a letter by the ASCII offset: 1 gives 'A' and 10 gives
        // 'J'.
        stringBuilder.Append(Convert.ToChar(vectorItem + 64));
        // The indirect part is appended only when some flux goes upward; for example, de 0.62,
        // class 3 and re 0.20 give "0.62C+0.20T".
        if (aboveFlux > 0.0)
        {
            stringBuilder.Append(string.Format(this._culture, "+{0:F2}T", indirectEffectiveness));
        }

        return stringBuilder.ToString();
    }
}

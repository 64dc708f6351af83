/*
 * Builds C-plane half-planes for a light distribution from parsed angle and intensity text. The
 * constructor scales the intensities, and Create then sets the G angles, infers the symmetry from
 * the first and last horizontal angles and stores it in Symmetry. GetHalfPlaneList reads that
 * property to pick a builder, which slices Values into one block per angle and mirrors blocks to
 * fill the full circle. The lower-hemisphere calls before and after share the _iterator field.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Landeno.PhotometrySuite.Core.Interfaces;
using Landeno.PhotometrySuite.Core.MathFunctions;
using Landeno.PhotometrySuite.Core.Models;
using Landeno.PhotometrySuite.Core.Calculation;
using Landeno.PhotometrySuite.Core.Enums;

namespace Landeno.PhotometrySuite.Import.Helper;

internal class LdCreatorForC : LdCreatorBase
{
    private readonly List<double> _horizontalAngles;
    /// <summary>
    /// Starts at 0 and is passed by reference to both lower-hemisphere calls in Create, so whatever
    /// the first call leaves in it is what the second one sees.
    /// </summary>
    private int _iterator;

    internal LdCreatorForC(
        ref int lineIterator,
        int valuesPerHalfPlane,
        double iFactor,
        string[] vAngles,
        string[] hAngles,
        string[] values,
        ILightDistributionImportExport ld)
        : base(ref lineIterator, valuesPerHalfPlane, vAngles, hAngles, values, true, ld)
    {
        _horizontalAngles = HorizontalAngles;

        // Every intensity is multiplied once here, before any half-plane is built; for example, an
        // iFactor of 2 doubles each value.
        for (var index = 0; index < Values.Count; index++)
        {
            Values[index] *= iFactor;
        }
    }

    /// <summary>
    /// Create sets this before calling GetHalfPlaneList, whose switch depends on it.
    /// </summary>
    internal LdtSymmetry Symmetry { get; set; }

    internal void Create()
    {
        Ld.SetGAngles(VerticalAngles.ToArray());
        Ld.AddGAnglesForLowerHemisphere(ref _iterator);

        // First() and Last() throw on an empty angle list.
        var firstAngle = HorizontalAngles.First();
        var firstIs90 = firstAngle.Equals(Std.C90Degree);
        var firstIs270 = firstAngle.Equals(Std.C270Degree);

        var lastAngle = HorizontalAngles.Last();
        var isZeroOrArbitrary = lastAngle.IsZero();
        var lastIs90 = lastAngle.Equals(Std.C90Degree);
        var lastIs180 = lastAngle.Equals(Std.C180Degree);
        var lastIs270 = lastAngle.Equals(Std.C270Degree);
        // C90C270 is tested before lastIs90, so 270…90 becomes C90C270 and not C0C90. Example: 0,
        // 22.5, 45, 67.5, 90 gives C0C90; a single plane at 0 gives Rotationally.
        var symmetry = isZeroOrArbitrary ? LdtSymmetry.Rotationally :
                       (lastIs270 && firstIs90 || lastIs90 && firstIs270) ? LdtSymmetry.C90C270 :
                       lastIs90 ? LdtSymmetry.C0C90 :
                       lastIs180 ? LdtSymmetry.C0C180 :
                       LdtSymmetry.IsAbsent;
        Symmetry = symmetry;

        GetHalfPlaneList(Ld);
        Ld.SetSymmetry(symmetry);
        Ld.SetIntensitiesToZeroForLowerHemisphere(ref _iterator);
    }

    internal void GetHalfPlaneList(ILightDistributionImportExport lightLightDistribution)
    {
        // Both guards send a warning and return without adding any half-plane.
        if (Values.Count == 0)
        {
            lightLightDistribution.MsgHandler.SendMessage(this, new MessageEventArgs(MessageType.Warning, new ParsingError(LineIterator, string.Empty, "No intensities available!")));
            return;
        }

        // Example: 5 angles × 37 values per plane needs at least 185 intensities; extra values are
        // ignored.
        var requiredValues = _horizontalAngles.Count * ValuesPerHalfPlane;
        if (Values.Count < requiredValues)
        {
            lightLightDistribution.MsgHandler.SendMessage(this, new MessageEventArgs(MessageType.Warning, new ParsingError(LineIterator, string.Empty, "Insufficient amount of intensities!")));
            return;
        }

        switch (Symmetry)
        {
            case LdtSymmetry.Rotationally:
                GetHalfPlanesForRotationally(lightLightDistribution);
                return;
            case LdtSymmetry.C0C90:
                GetHalfPlanesForC0C90(lightLightDistribution);
                return;
            case LdtSymmetry.C0C180:
                GetHalfPlanesForC0C180(lightLightDistribution);
                return;
            case LdtSymmetry.C90C270:
                GetHalfPlanesForC90C270(lightLightDistribution);
                return;
            default:
                GetAllHalfPlanes(lightLightDistribution);
                return;
        }
    }

    /// <summary>
    /// Values are read as consecutive blocks, one per angle in list order.
    /// </summary>
    private void GetAllHalfPlanes(ILightDistributionImportExport ldCalc)
    {
        for (var index = 0; index < _horizontalAngles.Count; index++)
        {
            var intensities = Values.Skip(index * ValuesPerHalfPlane).Take(ValuesPerHalfPlane);
            ldCalc.Halfplanes.Add(new Halfplane(_horizontalAngles[index], intensities.ToList()));
        }

        // A delta of 0 skips the filling step entirely.
        var delta = MathToolBox.GetEquidistance(_horizontalAngles.ToArray());
        if (delta.Equals(0))
        {
            return;
        }

        var availableHalfplanes = ldCalc.Halfplanes.Count;
        // Example: delta 15 needs 24 planes; if only 0 to 180 (13 planes) are present, the 11
        // angles 195 to 345 are added with zero intensities.
        var neededHalfplanes = Convert.ToInt32(Std.C360Degree / delta);
        if (availableHalfplanes != neededHalfplanes)
        {
            AddMissingHalfplanesWithZeroValues(ldCalc, neededHalfplanes, delta);
        }
    }

    /// <summary>
    /// Builds 24 planes at 0, 15, …, 345 that all share the whole Values list as their intensities.
    /// </summary>
    private void GetHalfPlanesForRotationally(ILightDistributionImportExport ldCalc)
    {
        for (var idx = 0; idx < 24; idx++)
        {
            ldCalc.Halfplanes.Add(new Halfplane(idx * 15, Values.ToArray()));
        }
    }

    /// <summary>
    /// Example with 0, 30, 60, 90: 0 adds 180; 30 adds 210, 150 and 330; 60 adds 240, 120 and 300;
    /// 90 adds only 270. This gives 12 planes spaced 30 apart.
    /// </summary>
    private void GetHalfPlanesForC0C90(ILightDistributionImportExport ldCalc)
    {
        for (var index = 0; index < _horizontalAngles.Count; index++)
        {
            var b = Values.Skip(index * ValuesPerHalfPlane).Take(ValuesPerHalfPlane).ToArray();
            var hp = new Halfplane(_horizontalAngles[index], b);
            ldCalc.Halfplanes.Add(hp);

            // The last angle (90) skips +180 and 180−angle, and the first (0) skips 180−angle and
            // 360−angle, so no angle is added twice.
            if (index != _horizontalAngles.Count - 1)
            {
                ldCalc.Halfplanes.Add(new Halfplane(_horizontalAngles[index] + Std.C180Degree, hp));

                if (index != 0)
                {
                    ldCalc.Halfplanes.Add(new Halfplane(Std.C180Degree - _horizontalAngles[index], hp));
                }
            }

            if (index != 0)
            {
                ldCalc.Halfplanes.Add(new Halfplane(Std.C360Degree - _horizontalAngles[index], hp));
            }
        }

        // Mirrored planes are added out of order, so sorting restores ascending angles.
        ldCalc.SortHalfplanes();
    }

    private void GetHalfPlanesForC0C180(ILightDistributionImportExport ldCalc)
    {
        for (var index = 0; index < _horizontalAngles.Count; index++)
        {
            var b = Values.Skip(index * ValuesPerHalfPlane).Take(ValuesPerHalfPlane).ToArray();
            var hp = new Halfplane(_horizontalAngles[index], b);
            ldCalc.Halfplanes.Add(hp);

            // 0 and 180 lie on the symmetry axis and have no mirror; any other angle a adds 360 −
            // a, for example 30 → 330.
            if (hp.Angle.Equals(Std.C0Degree) || hp.Angle.Equals(Std.C180Degree))
            {
                continue;
            }

            ldCalc.Halfplanes.Add(new Halfplane(Std.C360Degree - _horizontalAngles[index], hp));
        }

        ldCalc.SortHalfplanes();
    }

    private void GetHalfPlanesForC90C270(ILightDistributionImportExport ldCalc)
    {
        // When the list runs from 270 round to 90, a separate mirroring rule is used.
        if (_horizontalAngles[0].Equals(Std.C270Degree) && _horizontalAngles.Last().Equals(Std.C90Degree))
        {
            GetHalfPlanesForC270C90(ldCalc);
            return;
        }

        for (var index = 0; index < _horizontalAngles.Count; index++)
        {
            var list = Values.Skip(index * ValuesPerHalfPlane).Take(ValuesPerHalfPlane).ToList();
            var hp = new Halfplane(_horizontalAngles[index], list);
            ldCalc.Halfplanes.Add(hp);

            // For the 90…270 range, an angle in (90, 180] mirrors to 180 − a, for example 120 → 60
            // and 180 → 0. 90 and 270 are not mirrored.
            if (_horizontalAngles[index] > Std.C90Degree && _horizontalAngles[index] <= Std.C180Degree)
            {
                ldCalc.Halfplanes.Add(new Halfplane(Std.C180Degree - _horizontalAngles[index], hp));
            }

            if (_horizontalAngles[index] > Std.C180Degree && _horizontalAngles[index] < Std.C270Degree)
            {
                // This is 540 − a, mirroring across 270; for example, 210 → 330.
                ldCalc.Halfplanes.Add(new Halfplane(Std.C270Degree - _horizontalAngles[index] + Std.C270Degree, hp));
            }
        }

        ldCalc.SortHalfplanes();
    }

    private void GetHalfPlanesForC270C90(ILightDistributionImportExport ldCalc)
    {
        for (var index = 0; index < _horizontalAngles.Count; index++)
        {
            var b = Values.Skip(index * ValuesPerHalfPlane).Take(ValuesPerHalfPlane).ToArray();
            var hp = new Halfplane(_horizontalAngles[index], b);
            ldCalc.Halfplanes.Add(hp);

            // An angle in (270, 360) adds 540 − a, for example 300 → 240; an angle in [0, 90) adds
            // 180 − a, for example 0 → 180 and 60 → 120. 270 and 90 are not mirrored.
            if (_horizontalAngles[index] > Std.C270Degree && _horizontalAngles[index] < Std.C360Degree)
            {
                ldCalc.Halfplanes.Add(new Halfplane(Std.C360Degree - _horizontalAngles[index] + Std.C180Degree, hp));
            }

            if (_horizontalAngles[index] >= Std.C0Degree && _horizontalAngles[index] < Std.C90Degree)
            {
                ldCalc.Halfplanes.Add(new Halfplane(Std.C180Degree - _horizontalAngles[index], hp));
            }
        }

        ldCalc.SortHalfplanes();
    }

    /// <summary>
    /// Checks the grid 0, delta, 2·delta, … up to (needed − 1)·delta. Each grid angle not found by
    /// exact double equality gets a plane of ValuesPerHalfPlane zeros.
    /// </summary>
    private void AddMissingHalfplanesWithZeroValues(ILightDistributionImportExport ldCalc, int neededHalfplanes, double delta)
    {
        for (var idx = 0; idx < neededHalfplanes; idx++)
        {
            var angleToCheck = delta * idx;

            if (_horizontalAngles.Contains(angleToCheck))
            {
                continue;
            }

            ldCalc.Halfplanes.Add(new Halfplane(angleToCheck, new double[ValuesPerHalfPlane]));
        }

        ldCalc.SortHalfplanes();
    }
}

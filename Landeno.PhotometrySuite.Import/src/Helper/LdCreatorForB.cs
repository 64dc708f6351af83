/*
 * Turns parsed type B photometry into half planes on the Ld object and then hands it to
 * TypeBToTypeC.Go; the intensity blocks are first scaled by a factor. Create derives symmetry
 * cases from the angle ranges. A vertical list starting at 0 is mirrored to negative angles, and
 * horizontal angles running 0..90 are mirrored to -90..90. The half-plane builders rely on the
 * already mirrored lists and recover the stored block length from them, so the angle steps must
 * run before GetHalfPlanes.
 */
using System.Collections.Generic;
using System.Linq;
using Landeno.PhotometrySuite.Core.Enums;
using Landeno.PhotometrySuite.Core.Exceptions;
using Landeno.PhotometrySuite.Core.Interfaces;
using Landeno.PhotometrySuite.Core.MathFunctions;
using Landeno.PhotometrySuite.Core.Models;
using Landeno.PhotometrySuite.Import.Parser;

namespace Landeno.PhotometrySuite.Import.Helper;

internal class LdCreatorForB : LdCreatorBase
{
    internal LdCreatorForB(ref int lineIterator, int valuesPerHalfPlane, double iFactor, string[] vAngles, string[] hAngles, string[] values, ILightDistributionImportExport ld) : base(
        ref lineIterator, valuesPerHalfPlane, vAngles, hAngles, values, false, ld)
    {
        // Scales every parsed intensity before any mirroring, so copied blocks share the scaled
        // values.
        for (var i = 0; i < Values.Count; i++)
            Values[i] *= iFactor;
    }

    /// <summary>
    /// for type B Luminaires
    /// </summary>
    internal void Create()
    {
        // A vertical list starting at 0 covers only one side, so it is marked for mirroring.
        var symmetryAlpha = VerticalAngles[0].IsZero() ? Symmetry.Beta0 : Symmetry.None;
        Symmetry symmetryBeta;
        // Vertical angles beyond Std.C90Degree throw an IesParserException that wraps a
        // VerticalSymmetryException.
        if (VerticalAngles.Last() > Std.C90Degree)
        {
            var innerException = new VerticalSymmetryException("vSymmetry", ExceptionAndMessageStrings.VSymmetryIesString);
            throw new IesParserException(string.Empty, ExceptionAndMessageStrings.IesParserIssueString, innerException);
        }

        // Takes the vertical case and returns it combined with the horizontal case; GetVAngles
        // still receives the vertical case alone.
        symmetryBeta = GetHAngles(Ld, symmetryAlpha);
        GetVAngles(Ld, symmetryAlpha);

        GetHalfPlanes(Ld, symmetryBeta);

        TypeBToTypeC.Go(Ld);
    }

    private void GetVAngles(ILightDistributionImportExport ld, Symmetry symmetry)
    {
        var gAngles = VerticalAngles.ToArray();
        if (symmetry != Symmetry.None)
        {
            // For example, [0, 45, 90] becomes [-90, -45, 0, 45, 90]: the input fills the upper
            // half, and each non-zero angle is copied negated below the centre.
            var offsetFactor = VerticalAngles.Count * 2 - 1;
            var offset = VerticalAngles.Count - 1;
            var angles = new double[offsetFactor];
            for (var i = 0; i < VerticalAngles.Count; i++)
            {
                angles[offset + i] = VerticalAngles[i];
                if (i != 0)
                    angles[offset - i] = -VerticalAngles[i];
            }

            gAngles = angles;
        }

        ld.SetGAngles(gAngles);
        VerticalAngles = gAngles.ToList();
        // Out-of-range angles only send a failure message; the import continues.
        if (VerticalAngles[0] < -90 || VerticalAngles.Last() > 90)
            ld.MsgHandler.SendMessage(this, new MessageEventArgs(MessageType.Failure, "Der vertikale Winkelbereich verletzt das IES Format einer Typ B Fotometrie!"));
    }

    private Symmetry GetHAngles(ILightDistributionImportExport ld, Symmetry symmetryBeta)
    {
        var horizontalAngles = HorizontalAngles;
        // Horizontal angles 0..90 upgrade the case: Beta0 becomes B0Beta0, and None becomes B0.
        if (horizontalAngles[0].IsZero() && horizontalAngles.Last().IsEqual(90))
        {
            symmetryBeta = symmetryBeta == Symmetry.Beta0 ? Symmetry.B0Beta0 : Symmetry.B0;
        }

        var symmetryAlpha = Symmetry.None;
        if (symmetryBeta == Symmetry.B0Beta0 || symmetryBeta == Symmetry.B0)
        {
            symmetryAlpha = Symmetry.B0;
        }

        if (symmetryAlpha != Symmetry.None)
        {
            var offsetFactor = horizontalAngles.Count * 2 - 1;
            var offset = horizontalAngles.Count - 1;
            var angles = new double[offsetFactor];
            for (var i = 0; i < horizontalAngles.Count; i++)
            {
                angles[offset + i] = horizontalAngles[i];
                if (i != 0)
                    angles[offset - i] = -horizontalAngles[i];
            }

            // Mirrored the same way as the vertical angles, so [0, 45, 90] becomes [-90, -45, 0,
            // 45, 90].
            HorizontalAngles = angles.ToList();
        }

        if (HorizontalAngles[0] < -90 || HorizontalAngles.Last() > 90)
            ld.MsgHandler.SendMessage(this, new MessageEventArgs(MessageType.Failure, "Der horizontale Winkelbereich verletzt das IES Format einer Typ B Fotometrie!"));

        return symmetryBeta;
    }

    private void GetHalfPlanes(ILightDistributionImportExport ld, Symmetry symmetry)
    {
        switch (symmetry)
        {
            case Symmetry.B0:
                GetHalfPlanesForB0(ld);
                break;
            case Symmetry.B0Beta0:
                GetHalfPlanesForB0Beta0(ld);
                break;
            case Symmetry.Beta0:
                GetHalfPlanesForBeta0(ld);
                break;
            default:
                GetAllHalfPlanes(ld);
                break;
        }
    }

    private void GetAllHalfPlanes(ILightDistributionImportExport ld)
    {
        // Splits Values into consecutive blocks of one vertical count each, one block per
        // horizontal angle in file order.
        var valuesPerHalfPlane = VerticalAngles.Count;
        var horizontalAnglesCount = HorizontalAngles.Count;
        for (var i = 0; i < horizontalAnglesCount; i++)
        {
            var angles = Values.Skip(i * valuesPerHalfPlane).Take(valuesPerHalfPlane);
            ld.Halfplanes.Add(new Halfplane(HorizontalAngles[i], angles.ToArray()));
        }
    }

    private void GetHalfPlanesForB0(ILightDistributionImportExport ld)
    {
        var horizontalAngles = HorizontalAngles;
        var valuesPerHalfPlane = VerticalAngles.Count;
        // Example: 3 stored planes of 5 values give offset 2 and count 5, so there are 3
        // iterations. Block i goes to the angle at index 2+i and, for i above 0, also to its
        // mirror at index 2-i.
        var offset = Values.Count / valuesPerHalfPlane - 1;
        var count = Values.Count / valuesPerHalfPlane * 2 - 1;
        for (var i = 0; i < count - offset; i++)
        {
            var trimValues = Values.Skip(i * valuesPerHalfPlane).Take(valuesPerHalfPlane);
            var hValues = trimValues.ToArray();
            ld.Halfplanes.Add(new Halfplane(horizontalAngles[offset + i], hValues));
            if (i != 0)
                ld.Halfplanes.Add(new Halfplane(horizontalAngles[offset - i], hValues));
        }

        // Mirrored planes are added out of angle order, so they are sorted afterwards.
        ld.SortHalfplanes();
    }

    private void GetHalfPlanesForB0Beta0(ILightDistributionImportExport ld)
    {
        var horizontalAngles = HorizontalAngles;
        // VerticalAngles is already mirrored here, so halving its count and adding one recovers
        // the stored block length; for example, 7 gives 4.
        var valuesPerHalfPlane = VerticalAngles.Count / 2 + 1;
        var offset = Values.Count / valuesPerHalfPlane - 1;
        var count = Values.Count / valuesPerHalfPlane * 2 - 1;
        for (var i = 0; i < count - offset; i++)
        {
            var trimValues = Values.Skip(i * valuesPerHalfPlane).Take(valuesPerHalfPlane);
            var hValues = trimValues.ToArray();
            // Each block is expanded to the mirrored vertical range before the plane and its
            // mirror share it.
            var values = MirrorBetaAngles(hValues);
            ld.Halfplanes.Add(new Halfplane(horizontalAngles[offset + i], values));
            if (i != 0)
                ld.Halfplanes.Add(new Halfplane(horizontalAngles[offset - i], values));
        }

        ld.SortHalfplanes();
    }

    private void GetHalfPlanesForBeta0(ILightDistributionImportExport ld)
    {
        var horizontalAngles = HorizontalAngles;
        var valuesPerHalfPlane = VerticalAngles.Count / 2 + 1;
        var offset = Values.Count / ValuesPerHalfPlane - 1;
        var count = Values.Count / ValuesPerHalfPlane * 2 - 1;
        // count - offset equals Values.Count / ValuesPerHalfPlane, the number of stored planes.
        // Horizontal angles are not mirrored in this case, so index i is used directly.
        for (var i = 0; i < count - offset; i++)
        {
            var trimValues = Values.Skip(i * valuesPerHalfPlane).Take(valuesPerHalfPlane);
            var hValues = trimValues.ToArray();
            var values = MirrorBetaAngles(hValues);
            ld.Halfplanes.Add(new Halfplane(horizontalAngles[i], values));
        }

        ld.SortHalfplanes();
    }

    private double[] MirrorBetaAngles(IList<double> originalValues)
    {
        // Equals originalValues.Count. Values are written reversed into the first slots and
        // forward into the rest, so [a, b, c] becomes [c, b, a, b, c], with the first stored value
        // in the middle.
        var offset = originalValues.Count * 2 - 1 - originalValues.Count + 1;
        var angles = new double[originalValues.Count * 2 - 1];
        for (var i = 0; i < originalValues.Count; i++)
        {
            angles[i] = originalValues[originalValues.Count - 1 - i];
            if (i != 0)
                angles[offset + i - 1] = originalValues[i];
        }

        return angles;
    }

    /// <summary>
    /// Marks which axes were stored as one half and need mirroring: B0 horizontal, Beta0 vertical,
    /// B0Beta0 both, None neither.
    /// </summary>
    private enum Symmetry
    {
        B0,

        Beta0,

        B0Beta0,

        None,
    }
}

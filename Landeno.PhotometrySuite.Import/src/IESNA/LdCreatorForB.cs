/*
 * Builds the half planes of a type B photometry in the target distribution, then hands the
 * distribution to TypeBToTypeC.Go for conversion. Create decides two independent symmetries. The
 * vertical one applies when the first vertical angle is 0, and the horizontal one when the
 * horizontal angles run from 0 to 90. It mirrors the angle lists to negative values to match, then
 * fills Ld.Halfplanes with one of four builders that reuse or mirror the intensity blocks. The
 * steps in Create must keep their order, because the builders read the angle lists as rewritten by
 * GetHAngles and GetVAngles.
 */
using Landeno.PhotometrySuite.Core.BaseFormat;
using Landeno.PhotometrySuite.Core.MathFunctions;
using Landeno.PhotometrySuite.Core.Public;
using Landeno.PhotometrySuite.ErrorHandling.Public;
using System.Linq;

// ReSharper disable once CheckNamespace
namespace Landeno.PhotometrySuite.Import.IESNA
{
    internal class LdCreatorForB : LdCreatorBase
    {
        /// <summary>
        /// Intensities are parsed without the absolute value option and then scaled by iFactor.
        /// </summary>
        internal LdCreatorForB(ref int lineIterator, int valuesPerHalfPlane, double iFactor, string[] vAngles, string[] hAngles, string[] values, ILightDistributionImportExport ld) 
            : base(ref lineIterator, valuesPerHalfPlane, vAngles, hAngles, values, false, ld)
        {
            for (int i = 0; i < Values.Count; i++)
                Values[i] *= iFactor;
        }

        /// <summary>
        /// Fills LightDistributionCalculation, changing the angles order and values on the way
        /// </summary>
        internal void Create()
        {
            // A first vertical angle of 0 marks a one-sided vertical range, which GetVAngles later
            // mirrors.
            Symmetry symmetryAlpha = VerticalAngles[0].IsZero() ? Symmetry.Beta0 : Symmetry.None;

            // Vertical angles beyond the C90 constant abort the import with an IesParserException
            // wrapping a VerticalSymmetryException.
            if (VerticalAngles.Last() > Std.C90Degree)
            {
                var specific = new VerticalSymmetryException("vSymmetry", ExceptionAndMessageStrings.VSymmetryIesString);
                throw new IesParserException(string.Empty, ExceptionAndMessageStrings.IesParserIssueString, specific);
            }

            // GetHAngles returns the symmetry that selects the half plane builder, while
            // GetVAngles uses only the vertical part.
            Symmetry symmetryBeta = GetHAngles(Ld, symmetryAlpha);
            GetVAngles(Ld, symmetryAlpha);
            GetHalfPlanes(Ld, symmetryBeta);
            // Conversion to type C runs last, on the half planes just added.
            TypeBToTypeC.Go(Ld);
        }

        private void GetVAngles(ILightDistributionImportExport ld, Symmetry symmetry)
        {
            double[] gAngles = VerticalAngles.ToArray();

            // Mirroring turns m angles into 2m-1 without repeating 0, so 0, 30, 60, 90 becomes
            // -90, -60, -30, 0, 30, 60, 90. The property is replaced afterwards, so later builders
            // see the mirrored count.
            if (symmetry != Symmetry.None)
            {
                int size = VerticalAngles.Count * 2 - 1;
                int iterator = VerticalAngles.Count - 1;

                var angles = new double[size];
                for (int i = 0; i < VerticalAngles.Count; i++)
                {
                    angles[iterator + i] = VerticalAngles[i];

                    if (i != 0)
                        angles[iterator - i] = -VerticalAngles[i];
                }

                gAngles = angles;
            }

            ld.SetGAngles(gAngles);
            VerticalAngles = gAngles.ToList();

            // The range check runs on the final list, so a mirrored list beyond 90 on either side
            // raises the same warning.
            if (VerticalAngles[0] < -90 || VerticalAngles.Last() > 90)
            {
                ld.MsgHandler.SendMessage(this, new MessageEventArgs(
                    MessageType.Warning, "Der vertikale Winkelbereich verletzt das IES Format einer Typ B Fotometrie!"));
            }
        }

        private Symmetry GetHAngles(ILightDistributionImportExport ld, Symmetry symmetryBeta)
        {
            var Cangles = HorizontalAngles;

            // Only a horizontal range from 0 to 90 counts as horizontally symmetric. It is
            // combined with the vertical symmetry passed in, which is either Beta0 or None.
            if (Cangles[0].IsZero() && Cangles.Last().IsEqual(90, double.Epsilon))
            {
                symmetryBeta = symmetryBeta == Symmetry.Beta0 ? Symmetry.B0Beta0 : Symmetry.B0;
            }

            Symmetry symmetryAlpha = Symmetry.None;

            if (symmetryBeta == Symmetry.B0Beta0 || symmetryBeta == Symmetry.B0)
                symmetryAlpha = Symmetry.B0;

            // The horizontal angles are mirrored like the vertical ones, so 0, 45, 90 becomes -90,
            // -45, 0, 45, 90.
            if (symmetryAlpha != Symmetry.None)
            {
                int size = Cangles.Count * 2 - 1;
                int iterator = Cangles.Count - 1;

                var angles = new double[size];
                for (int i = 0; i < Cangles.Count; i++)
                {
                    angles[iterator + i] = Cangles[i];

                    if (i != 0)
                        angles[iterator - i] = -Cangles[i];
                }

                HorizontalAngles = angles.ToList();
            }

            // Out-of-range horizontal angles only raise a warning, and the symmetry is returned
            // unchanged either way.
            if (HorizontalAngles[0] < -90 || HorizontalAngles.Last() > 90)
            {
                ld.MsgHandler.SendMessage(this, new MessageEventArgs(
                    MessageType.Warning, "Der horizontale Winkelbereich verletzt das IES Format einer Typ B Fotometrie!"));

                return symmetryBeta;
            }

            return symmetryBeta;
        }

        private void GetHalfPlanes(ILightDistributionImportExport ld, Symmetry symmetry)
        {
            switch (symmetry)
            {
                case Symmetry.B0:      GetHalfPlanesForB0(ld);      break;
                case Symmetry.B0Beta0: GetHalfPlanesForB0Beta0(ld); break;
                case Symmetry.Beta0:   GetHalfPlanesForBeta0(ld);   break;
                default:               GetAllHalfPlanes(ld);        break;
            }
        }

        private void GetAllHalfPlanes(ILightDistributionImportExport ld)
        {
            int valuesPerHalfplane = VerticalAngles.Count;
            int halfplanes = HorizontalAngles.Count;

            for (int i = 0; i < halfplanes; i++)
            {
                // Each horizontal angle takes the next block of VerticalAngles.Count values, in
                // file order.
                var intensityList = Values.Skip(i * valuesPerHalfplane).Take(valuesPerHalfplane);

                ld.Halfplanes.Add(new Halfplane(HorizontalAngles[i], intensityList.ToArray()));
            }
        }

        private void GetHalfPlanesForB0(ILightDistributionImportExport ld)
        {
            var angles = HorizontalAngles;
            int valuesPerPlane = VerticalAngles.Count;
            // plane count without additional symmetry planes
            int symmetryIterator = (Values.Count/valuesPerPlane) - 1;

            int loops = (Values.Count / valuesPerPlane) * 2 - 1;

            for (int i = 0; i <= (loops - symmetryIterator - 1); i++)
            {
                var intensityArray = Values.Skip(i * valuesPerPlane).Take(valuesPerPlane).ToArray();
                
                ld.Halfplanes.Add(new Halfplane(angles[symmetryIterator + i], intensityArray));

                if (i == 0) continue;
                ld.Halfplanes.Add(new Halfplane(angles[symmetryIterator - i], intensityArray));
            }

            ld.SortHalfplanes();
        }

        private void GetHalfPlanesForB0Beta0(ILightDistributionImportExport ld)
        {
            var angles = HorizontalAngles;
            // VerticalAngles now holds the mirrored 2m-1 angles, so (2m-1)/2+1 recovers the m
            // values stored per plane in the file.
            int valuesPerPlane = (VerticalAngles.Count / 2) + 1;
            // plane count without additional symmetry planes
            int symmetryIterator = (Values.Count / valuesPerPlane) - 1;

            int loops = (Values.Count / valuesPerPlane) * 2 - 1;

            for (int i = 0; i <= (loops - symmetryIterator - 1); i++)
            {
                var intensityArray = Values.Skip(i * valuesPerPlane).Take(valuesPerPlane).ToArray();
                // Each block is widened to the mirrored vertical range before it is attached to
                // the positive and the negative plane.
                var mirroredIntensityArray = MirrorBetaAngles(intensityArray);

                ld.Halfplanes.Add(new Halfplane(angles[symmetryIterator + i], mirroredIntensityArray));

                if (i == 0) continue;
                ld.Halfplanes.Add(new Halfplane(angles[symmetryIterator - i], mirroredIntensityArray));
            }

            ld.SortHalfplanes();
        }

        private void GetHalfPlanesForBeta0(ILightDistributionImportExport ld)
        {
            var angles = HorizontalAngles;
            int valuesPerPlane = ValuesPerHalfPlane;

            // plane count without additional symmetry planes
            int symmetryIterator = (Values.Count / ValuesPerHalfPlane) - 1;

            int loops = (Values.Count / ValuesPerHalfPlane) * 2 - 1;

            for (int i = 0; i <= (loops - symmetryIterator - 1); i++)
            {
                // The horizontal angles are not mirrored in this case, so each measured plane is
                // added once at its own angle, with its intensities widened to the mirrored
                // vertical range.
                var intensityArray = Values.Skip(i * valuesPerPlane).Take(valuesPerPlane).ToArray();
                var mirroredIntensityArray = MirrorBetaAngles(intensityArray);

                //Rotations = 0
                ld.Halfplanes.Add(new Halfplane(angles[i], mirroredIntensityArray));
            }

            ld.SortHalfplanes();
        }

        private double[] MirrorBetaAngles(System.Collections.Generic.IList<double> originalValues)
        {
            // turningPoint equals Count, so the result holds the values reversed and then the
            // values from index 1 onward. For example, [a, b, c] becomes [c, b, a, b, c], matching
            // angles from -90 through 0 to 90.
            var turningPoint = originalValues.Count * 2 - 1 - originalValues.Count + 1;

            var values = new double[originalValues.Count * 2 - 1];
            for (int i = 0; i < originalValues.Count; i++)
            {
                values[i] = originalValues[originalValues.Count - 1 - i];
                if (i != 0)
                    values[turningPoint + i - 1] = originalValues[i];
            }

            return values;
        }

        /// <summary>
        /// In this class B0 selects horizontal mirroring, Beta0 vertical mirroring, and B0Beta0
        /// both.
        /// </summary>
        private enum Symmetry
        {
            B0,
            Beta0,
            B0Beta0,
            None
        }
    }
}

/*
 * Builds the full set of half planes of a type C photometry in the target distribution. Create
 * passes the vertical angles to the distribution and picks an LdtSymmetry from the first and last
 * horizontal angle. GetHalfPlaneList then checks the intensity count and expands the measured
 * planes by mirroring, by rotation or by adding zero planes. After that the symmetry is stored and
 * the lower hemisphere is zeroed. The _iterator field is passed by reference to both lower
 * hemisphere calls, so AddGAnglesForLowerHemisphere has to run before
 * SetIntensitiesToZeroForLowerHemisphere.
 */
using System.Collections.Generic;
using System.Linq;
using Landeno.PhotometrySuite.Core.BaseFormat;
using Landeno.PhotometrySuite.Core.MathFunctions;
using static Landeno.PhotometrySuite.Core.Module;
using Landeno.PhotometrySuite.Core.Public;
using Landeno.PhotometrySuite.ErrorHandling.Public;

// ReSharper disable once CheckNamespace
namespace Landeno.PhotometrySuite.Import.IESNA
{
    internal class LdCreatorForC : LdCreatorBase
    {
        private readonly List<double> _horizontalAngles;
        private int _iterator;

        //hier wird das die Ld.CalculationLd erstellt
        internal LdCreatorForC(ref int lineIterator, int valuesPerHalfPlane, double iFactor, string[] vAngles, string[] hAngles, string[] values, ILightDistributionImportExport ld)
            : base(ref lineIterator, valuesPerHalfPlane, vAngles, hAngles, values, true, ld)
        {
            // _horizontalAngles refers to the same list as HorizontalAngles, since this class
            // never replaces that list.
            _horizontalAngles = HorizontalAngles;

            // Intensities are parsed with the absolute value option and then scaled by iFactor.
            for (int i = 0; i < Values.Count; i++)
                Values[i] *= iFactor;
        }

        internal LdtSymmetry Symmetry { get; set; }

        /// <summary>
        /// Fills LightDistributionCalculation, changing the angles order and values on the way
        /// </summary>
        internal void Create()
        {
            Ld.SetGAngles(VerticalAngles.ToArray());
            Ld.AddGAnglesForLowerHemisphere(ref _iterator);

            double first = HorizontalAngles.First();
            double last  = HorizontalAngles.Last();

            bool firstC90 = first.Equals(Std.C90Degree);
            bool firstC270 = first.Equals(Std.C270Degree);

            bool lastC0 = last.IsZero();
            bool lastC90 = last.Equals(Std.C90Degree);
            bool lastC180 = last.Equals(Std.C180Degree);
            bool lastC270 = last.Equals(Std.C270Degree);

            var symmetry = LdtSymmetry.None;

            // The checks run in this order, so a range between 270 and 90 is caught as C90-C270
            // before the plain last-90 case. A list ending in 0 is axial, including a single
            // plane, which the base class sets to 0. Any other end angle keeps None.
            if (lastC0)
            {
                symmetry = LdtSymmetry.Axial;
            }
            else if ((lastC270 && firstC90) || (lastC90 && firstC270))
            {
                symmetry = LdtSymmetry.RelativeToC90C270;
            }
            else if (lastC90)
            {
                symmetry = LdtSymmetry.RelativeToC0C90;
            }
            else if (lastC180)
            {
                symmetry = LdtSymmetry.RelativeToC0C180;
            }

            Symmetry = symmetry;

            // Half planes are built before the symmetry is stored. If the count checks fail, no
            // half planes are added, but the symmetry and zeroing steps still run.
            GetHalfPlaneList(Ld);

            Ld.SetSymmetry(symmetry);
            Ld.SetIntensitiesToZeroForLowerHemisphere(ref _iterator);
        }

        /// <summary>
        /// Gets the HalfPlaneList, depending on the Symmetry
        /// </summary>
        internal void GetHalfPlaneList(ILightDistributionImportExport lightLightDistribution)
        {
            if (Values.Count == 0)
            {
                lightLightDistribution.MsgHandler.SendMessage(this, new MessageEventArgs(
                    MessageType.Warning, new ParsingError(LineIterator, string.Empty, "No intensities available!")));

                return;
            }

            // Despite its name, this is the total number of values needed: the horizontal angle
            // count times the values per plane, so 3 planes of 10 values need 30. Surplus values
            // pass this check.
            int valuesPerHalfplane = _horizontalAngles.Count * ValuesPerHalfPlane;

            if (Values.Count < valuesPerHalfplane)
            {
                lightLightDistribution.MsgHandler.SendMessage(this,
                    new MessageEventArgs(MessageType.Warning,
                        new ParsingError(LineIterator, string.Empty, "Insufficient amount of intensities!")));

                return;
            }

            switch (Symmetry)
            {
                case LdtSymmetry.Axial: 
                    GetHalfPlanesForRotationally(lightLightDistribution); 
                    break;

                case LdtSymmetry.RelativeToC0C90: 
                    GetHalfPlanesForC0C90(lightLightDistribution); 
                    break;

                case LdtSymmetry.RelativeToC0C180: 
                    GetHalfPlanesForC0C180(lightLightDistribution); 
                    break;

                case LdtSymmetry.RelativeToC90C270: 
                    GetHalfPlanesForC90C270(lightLightDistribution); 
                    break;

                default: 
                    GetAllHalfPlanes(lightLightDistribution);        
                    break;
            }
        }

        private void GetAllHalfPlanes(ILightDistributionImportExport ldCalc)
        {
            for (var i = 0; i < _horizontalAngles.Count; i++)
            {
                var intensityList = Values
                    .Skip(i * ValuesPerHalfPlane)
                    .Take(ValuesPerHalfPlane);

                ldCalc.Halfplanes.Add(new Halfplane(_horizontalAngles[i], intensityList.ToList()));
            }

            // The increment comes from MathToolBox.GetEquidistance, and a zero result keeps only
            // the measured planes.
            var increment = MathToolBox.GetEquidistance(_horizontalAngles.ToArray());

            if (increment.Equals(0.0)) return;

            var halfplaneCount = ldCalc.Halfplanes.Count;
            // Convert.ToInt32 rounds the quotient. Planes 0, 30, ..., 150 give an increment of 30,
            // so 12 planes are needed and six zero planes from 180 to 330 are added.
            var neededHalfplanes = System.Convert.ToInt32(Std.C360Degree / increment);

            if (halfplaneCount != neededHalfplanes)
                AddMissingHalfplanesWithZeroValues(ldCalc, neededHalfplanes, increment);
        }

        private void GetHalfPlanesForRotationally(ILightDistributionImportExport ldCalc)
        {
            // An axial distribution is repeated on 24 planes 15 degrees apart, from 0 through 345,
            // each getting all parsed values.
            for (int i = 0; i < 24; i++)
            {
                // ReSharper disable once UseObjectOrCollectionInitializer
                ldCalc.Halfplanes.Add(new Halfplane(i * 15.0, Values.ToArray()));
            }
        }

        private void GetHalfPlanesForC0C90(ILightDistributionImportExport ldCalc)
        {
            for (var i = 0; i < _horizontalAngles.Count; i++)
            {
                double[] intensityArray = Values
                    .Skip(i * ValuesPerHalfPlane)
                    .Take(ValuesPerHalfPlane)
                    .ToArray();

                var halfplane = new Halfplane(_horizontalAngles[i], intensityArray);

                ldCalc.Halfplanes.Add(halfplane);

                // Each quarter plane is copied into other quadrants. The angle 0 also gives 180,
                // and the last angle, 90, also gives 270. An inner angle a gives a+180, 180-a and
                // 360-a, so 0, 45, 90 yields 0, 45, 90, 135, 180, 225, 270, 315.
                if (i != _horizontalAngles.Count - 1)
                {
                    ldCalc.Halfplanes.Add(new Halfplane(_horizontalAngles[i] + Std.C180Degree, halfplane));

                    if (i != 0)
                        ldCalc.Halfplanes.Add(new Halfplane(Std.C180Degree - _horizontalAngles[i], halfplane));
                }

                if (i != 0)
                    ldCalc.Halfplanes.Add(new Halfplane(Std.C360Degree - _horizontalAngles[i], halfplane));
            }

            ldCalc.SortHalfplanes();
        }

        private void GetHalfPlanesForC0C180(ILightDistributionImportExport ldCalc)
        {
            for (var i = 0; i < _horizontalAngles.Count; i++)
            {
                double[] intensityArray = Values
                    .Skip(i * ValuesPerHalfPlane)
                    .Take(ValuesPerHalfPlane)
                    .ToArray();

                var halfplane = new Halfplane(_horizontalAngles[i], intensityArray);

                ldCalc.Halfplanes.Add(halfplane);

                // Planes at 0 and 180 lie on the symmetry axis and are not mirrored. Others get
                // 360 minus their angle, so 0, 90, 180 yields 0, 90, 180, 270.
                if (!halfplane.Angle.Equals(Std.C0Degree))
                    if (!halfplane.Angle.Equals(Std.C180Degree))
                        ldCalc.Halfplanes.Add(new Halfplane(Std.C360Degree - _horizontalAngles[i], halfplane));
            }

            ldCalc.SortHalfplanes();
        }

        /// <summary>
        /// relative to x-axis (therefore some calculation differences in comparison to C0C90, because of the different directions seen from the positive Z-Axis).
        /// </summary>
        private void GetHalfPlanesForC90C270(ILightDistributionImportExport ldCalc)
        {
            // A range written from 270 to 90 goes to its own builder. Otherwise the planes are
            // taken to run from 90 to 270.
            if (_horizontalAngles[0].Equals(Std.C270Degree))
            {
                if (_horizontalAngles.Last().Equals(Std.C90Degree))
                {
                    GetHalfPlanesForC270C90(ldCalc);
                    return;
                }
            }

            for (var i = 0; i < _horizontalAngles.Count; i++)
            {
                var iterationIntensityList = Values.Skip(i * ValuesPerHalfPlane).Take(ValuesPerHalfPlane).ToList();
                var halfplane = new Halfplane(_horizontalAngles[i], iterationIntensityList);
                ldCalc.Halfplanes.Add(halfplane);

                // Angles above 90 and up to 180 map to 180-a, and angles strictly between 180 and
                // 270 map to 540-a. So 90, 135, 180, 225, 270 gains 45, 0 and 315.
                if (_horizontalAngles[i] > Std.C90Degree && _horizontalAngles[i] <= Std.C180Degree)
                    ldCalc.Halfplanes.Add(new Halfplane(Std.C180Degree - _horizontalAngles[i], halfplane));

                if (_horizontalAngles[i] > Std.C180Degree && _horizontalAngles[i] < Std.C270Degree)
                    ldCalc.Halfplanes.Add(new Halfplane(Std.C270Degree - _horizontalAngles[i] + Std.C270Degree, halfplane));
            }

            ldCalc.SortHalfplanes();
        }

        private void GetHalfPlanesForC270C90(ILightDistributionImportExport ldCalc)
        {
            for (var i = 0; i < _horizontalAngles.Count; i++)
            {
                double[] intensityArray = Values
                    .Skip(i * ValuesPerHalfPlane)
                    .Take(ValuesPerHalfPlane)
                    .ToArray();

                var halfplane = new Halfplane(_horizontalAngles[i], intensityArray);

                ldCalc.Halfplanes.Add(halfplane);

                // Angles strictly between 270 and 360 map to 540-a, and angles from 0 up to 90 map
                // to 180-a. So 270, 315, 0, 45, 90 gains 225, 180 and 135.
                if (_horizontalAngles[i] > Std.C270Degree && _horizontalAngles[i] < Std.C360Degree)
                    ldCalc.Halfplanes.Add(new Halfplane(Std.C360Degree - _horizontalAngles[i] + Std.C180Degree, halfplane));

                if (_horizontalAngles[i] >= Std.C0Degree && _horizontalAngles[i] < Std.C90Degree)
                    ldCalc.Halfplanes.Add(new Halfplane(Std.C180Degree - _horizontalAngles[i], halfplane));
            }

            ldCalc.SortHalfplanes();
        }

        private void AddMissingHalfplanesWithZeroValues(ILightDistributionImportExport ldCalc, int neededHalfplanes, double delta)
        {
            for (var i = 0; i < neededHalfplanes; i++)
            {
                // Existing angles are matched by exact double equality with i times delta. Each
                // missing angle gets a plane of ValuesPerHalfPlane zeros.
                if (_horizontalAngles.Contains(delta * (double)i)) continue;
                ldCalc.Halfplanes.Add(new Halfplane(delta * (double)i, new double[ValuesPerHalfPlane]));
            }

            ldCalc.SortHalfplanes();
        }
    }
}

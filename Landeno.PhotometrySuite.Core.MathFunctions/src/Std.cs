using System;

namespace Landeno.PhotometrySuite.Core.MathFunctions
{
    /// <summary>
    /// Photometric constants shared by the import, analytics and chart code: the C plane and
    /// gamma angles in degree, the reference flux of relative photometry (cd/klm) and chart
    /// sampling defaults.
    /// </summary>
    public static class Std
    {
        /// <summary>Relative intensities are given per 1000 lm.</summary>
        public const double ReferenceFlux = 1000.0;

        public const double C0Degree = 0.0;
        public const double C90Degree = 90.0;
        public const double C180Degree = 180.0;
        public const double C270Degree = 270.0;
        public const double C360Degree = 360.0;

        public const double G0Degree = 0.0;
        public const double G90Degree = 90.0;
        public const double G180Degree = 180.0;

        /// <summary>Sample distance in degree when charts walk along a plane.</summary>
        public const double SampleStep = 1.0;

        /// <summary>Share of the flux (0.05 = 5 %) below which a hemisphere counts as dark when
        /// the LDC type (direct, indirect, direct-indirect) is determined.</summary>
        public const double PercentageTreshold = 0.05;

        /// <summary>Scale maximum for charts of a distribution without any intensity.</summary>
        public const double DefaultMaxIntensity = 1000.0;

        /// <summary>Maps a C angle into [0°, 360°), e.g. 450° to 90° and -90° to 270°.</summary>
        public static double CheckAngleRangeForC(this double cInDegree)
        {
            var c = cInDegree % C360Degree;
            return c < 0 ? c + C360Degree : c;
        }
    }
}

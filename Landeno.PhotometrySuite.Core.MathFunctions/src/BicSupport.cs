/*
 * Converts between XYZ tristimulus values and a colour-appearance description, and supplies
 * chromaticity, CIELAB and 3D geometry helpers for the photometry core. Going forward,
 * GetCam02UcsFromXyz runs XYZ through chromatic adaptation, cone compression and opponent axes
 * into a CieCam, then UcsConversion.ToUcs turns it into CieCamUcs. GetXyzFromCam02Ucs walks the
 * same stages backwards. CieCam02 copies its constants from ViewingConditions once, at
 * construction. The reverse direction also needs WhitePoint to have been set, while the forward
 * direction takes its white as an argument. The geometry types (Cone3D, CoordSys3D, Matrix3X3,
 * Matrix4X4) share the DoubleExtension helpers, which the colour code also uses for ToRadian.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;

#pragma warning disable CS1591 // Missing XML comment for publicly visible type or member

namespace Landeno.PhotometrySuite.Core.MathFunctions
{
    /// <summary>
    /// Holds three appearance values. GetCam02UcsFromXyz fills J with 100·(A/Aw)^(c·z), so the
    /// white itself gets J = 100. H is a hue angle in degrees, because every reader converts it
    /// with ToRadian.
    /// </summary>
    public struct CieCam
    {
        public CieCam(double j, double m, double h)
        {
            J = j;
            M = m;
            H = h;
        }

        public double J { get; set; }

        public double M { get; set; }

        public double H { get; set; }

        /// <summary>
        /// Divides M by the fourth root of fl. With the default FL of about 0.794 that root is
        /// about 0.944, so M = 10 gives about 10.6.
        /// </summary>
        public double GetCFromM(double fl) => M / Math.Pow(fl, .25);

        public override string ToString() => $"J{J:F2} M{M:F2} h{H:F1}";
    }

    /// <summary>
    /// Every instance carries the same fixed defaults, because the properties have no setters and
    /// the only constructor takes no arguments.
    /// </summary>
    public class ViewingConditions
    {
        public ViewingConditions()
        {
            Yb = 20;
            Sf = 1;
            Sc = .69;
            SNc = 1;
            D = 1;
            La = 100;
        }

        public double Yb { get; }

        public double Sf { get; }

        public double Sc { get; }

        public double SNc { get; }

        public double D { get; }

        public double La { get; }

        /// <summary>
        /// With the default Yb of 20 this gives 0.2.
        /// </summary>
        public double N => Yb / 100;

        /// <summary>
        /// For N = 0.2 this is 1.48 + 0.447 ≈ 1.927.
        /// </summary>
        public double Z => 1.48 + Math.Sqrt(N);

        /// <summary>
        /// With La = 100 this gives 1/501 ≈ 0.002.
        /// </summary>
        public double K => 1.0d / ((5.0d * La) + 1.0d);

        /// <summary>
        /// Returns the same value as Nbb, so the two can never differ.
        /// </summary>
        public double Ncc => Nbb;

        /// <summary>
        /// For N = 0.2 this gives 0.725 · 0.2^-0.2 ≈ 0.725 · 1.380 ≈ 1.000.
        /// </summary>
        public double Nbb => 0.725 * Math.Pow(N, -0.2);

        /// <summary>
        /// With La = 100: kl = 500 and k4 ≈ 1.6e-11, so the first term is negligible. The result is
        /// about 0.1 · 500^(1/3) ≈ 0.794.
        /// </summary>
        public double FL
        {
            get
            {
                var kl = 5.0 * La;
                var k4 = Math.Pow(K, 4);

                return 0.2 * k4 * kl + 0.1 * Math.Pow(1.0 - k4, 2) * Math.Pow(kl, 1.0 / 3.0);
            }
        }
    }

    /// <summary>
    /// ToUcs and ToCam are algebraic inverses of each other. For example, J = 50 gives J' = 85/1.35
    /// ≈ 62.96 in ToUcs, and ToCam maps 62.96 back through 62.96/(1 + 0.007·37.04) ≈ 50.
    /// </summary>
    class UcsConversion
    {
        public CieCam ToCam(CieCamUcs camUcs)
        {
            var un = camUcs.J;
            var aStar = camUcs.A;
            var bStar = camUcs.B;
            // The radial distance of (a', b') is the compressed colourfulness. The next lines undo
            // the logarithm and the J' formula from ToUcs.
            var ucsC = Math.Sqrt(aStar * aStar + bStar * bStar);
            // from un we need u
            var e = un / (1.0 + 0.007 * (100 - un));
            // from ucsC we need camC
            var camM = (Math.Exp(0.0228 * ucsC) - 1.0) / 0.0228;
            // The hue is recovered as the angle of (a', b'). CieCamUcs.GetHueInDegree keeps it in
            // degrees, which matches what CieCam.H holds.
            var hAngle = camUcs.GetHueInDegree();

            return new CieCam(e, camM, hAngle);
        }

        public CieCamUcs ToUcs(CieCam cam)
        {
            var u = cam.J;
            var camC = cam.M;
            var handle = cam.H.ToRadian();
            // eventually we have [un,aStar,bStar]
            var ucsC = (1.0 / 0.0228) * Math.Log(1 + 0.0228 * camC);
            // Rearranging this as J = J'/(1.7 − 0.007·J') yields exactly the expression ToCam
            // uses.
            var un = (1.7 * u) / (1.0 + 0.007 * u);
            // Polar to Cartesian. The radius is the compressed colourfulness and the angle is H,
            // turned to radians above.
            var aStar = ucsC * Math.Cos(handle);
            var bStar = ucsC * Math.Sin(handle);

            return new CieCamUcs(un, aStar, bStar);
        }
    }

    /// <summary>
    /// Performs the forward and reverse appearance computations with constants fixed at
    /// construction. The white point, and the achromatic value derived from it, are the only
    /// mutable state.
    /// </summary>
    public class CieCam02
    {
        /// <summary>
        /// Used only by GetXyzFromCam02 to turn (p2, a, b) back into the three compressed channel
        /// responses.
        /// </summary>
        readonly double[] _aabCat02Lms =
        {
            .32787, .32145, .20527,
            .32787, -.63507, -.18603,
            .32787, -.15681, -4.49038
        };

        readonly double _c;

        readonly double _d;

        readonly double _fl;

        /// <summary>
        /// Takes XYZ into the adaptation RGB space in GetRgbValues. The reverse path applies it
        /// again after undoing _mHpe.
        /// </summary>
        readonly double[] _mCat02 = {.7328, .4296, -.1624, -.7036, 1.6975, .0061, .003, .0136, .9834};
        readonly double[] _mCat02Inv = {1.096124, -.278869, .182745, .454369, .473533, .072098, -.009628, -.005698, 1.015326};

        /// <summary>
        /// The third row is (0, 0, 1), which is why GetCorrespondingRgb and GetXyzFromCam02 copy
        /// the blue channel through instead of multiplying it.
        /// </summary>
        readonly double[] _mHpe = {.38971, .68898, -.07868, -.22981, 1.1834, .04641, 0, 0, 1};

        readonly double[] _mHpeInv = {1.910197, -1.112124, .201908, .37095, .629054, -.000008, 0, 0, 1};
        readonly double _n;

        readonly double _nbb;

        readonly double _nc;

        readonly double _z;

        /// <summary>
        /// Written only by the WhitePoint setter and read only by GetXyzFromCam02. It stays 0 until
        /// a white point is assigned.
        /// </summary>
        double _aWhite;

        CieXYZ _whitePoint;

        /// <summary>
        /// Leaves the white point unset, so WhitePoint must be assigned before GetXyzFromCam02 or
        /// GetXyzFromCam02Ucs is called. GetCam02UcsFromXyz does not need it.
        /// </summary>
        public CieCam02(ViewingConditions conditions)
        {
            _d = conditions.D;
            _fl = conditions.FL;
            _n = conditions.N;
            _nc = conditions.SNc;
            _nbb = conditions.Nbb;
            _c = conditions.Sc;
            _z = conditions.Z;
        }

        public CieCam02(ViewingConditions conditions, CieXYZ whitePoint) : this(conditions)
        {
            WhitePoint = whitePoint;
        }

        public CieXYZ WhitePoint
        {
            get => _whitePoint;
            // Sends the white through the same stages as a sample in GetCam02UcsFromXyz, using
            // itself as the reference. It then caches its achromatic response.
            set
            {
                double rw;
                double gw;
                double bw;
                GetRgbValues(value, out rw, out gw, out bw);

                double rWc;
                double gWc;
                double bWc;
                // With the default D of 1, each channel is multiplied by value.Y divided by that
                // channel, so all three become value.Y before leaving the adaptation space.
                GetCorrespondingRgb(rw, gw, bw, rw, gw, bw, value.Y, out rWc, out gWc, out bWc);

                double rWa;
                double gWa;
                double bWa;
                GetAdaptedRgbValues(rWc, gWc, bWc, out rWa, out gWa, out bWa);

                _whitePoint = value;
                // This is the same expression GetCam02UcsFromXyz uses for aWhite, so both
                // directions agree when given the same white.
                _aWhite = ((2.0 * rWa) + gWa + 0.05 * bWa - .305) * _nbb;
            }
        }

        /// <summary>
        /// Reverses GetCam02UcsFromXyz stage by stage: it recovers t, A and the opponent pair,
        /// undoes compression, leaves the cone space, removes adaptation and finally applies
        /// _mCat02Inv. It relies on _aWhite and _whitePoint from the WhitePoint setter.
        /// </summary>
        public CieXYZ GetXyzFromCam02(CieCam cam)
        {
            var j = cam.J / 100;
            // Solves the forward formula M = t^0.9 · √(J/100) · (1.64 − 0.29^n)^0.73 · FL^0.25 for
            // t. The division by FL^0.25 happens inside GetCFromM.
            var t = Math.Pow(cam.GetCFromM(_fl) / (Math.Sqrt(j) * Math.Pow(1.64 - Math.Pow(.29, _n), .73)), 1.0d / .9);
            // eventually we have a, b, p2
            var handle = cam.H.ToRadian();
            var e = .25 * (Math.Cos(handle + 2) + 3.8);
            // Inverts J = 100 · (A/Aw)^(c·z), giving the achromatic response A.
            var ac = _aWhite * Math.Pow(j, 1 / (_c * _z));
            var p1 = 3846.153846153846 * _nc * _nbb * e / t;
            // Inverts A = (2R + G + 0.05B − 0.305) · Nbb, giving the weighted channel sum p2.
            var p2 = ac / _nbb + .305;
            double a = 0;
            double b = 0;
            var sin = Math.Sin(handle);
            var cos = Math.Cos(handle);
            // When t is not positive, for example when the colourfulness is zero, a and b stay 0
            // and the result is a neutral colour at the given lightness.
            if (t > double.Epsilon)
            {
                var r = p2 * (2.0 + 1.05) * 460.0 / 1403.0;
                // Divides by whichever of sin and cos is larger in magnitude, so the ratio used
                // stays at most 1. For example, h = 90° has cos ≈ 0 and takes the sine branch.
                if (Math.Abs(sin) >= Math.Abs(cos))
                {
                    GetAandBWhenSinGreaterAsCos(sin, cos, p1, 1.05, r, ref a, ref b);
                }
                else
                {
                    GetAandBWhenCosGreaterAsSin(sin, cos, p1, 1.05, r, ref a, ref b);
                }
            }

            var rAp = _aabCat02Lms[0] * p2 + _aabCat02Lms[1] * a + _aabCat02Lms[2] * b;
            var gAp = _aabCat02Lms[3] * p2 + _aabCat02Lms[4] * a + _aabCat02Lms[5] * b;
            var bAp = _aabCat02Lms[6] * p2 + _aabCat02Lms[7] * a + _aabCat02Lms[8] * b;

            // Undoes AdaptLuminance per channel. A response of exactly 0.1 maps back to 0.
            var rp = InvertAdaptLuminance(rAp);
            var gp = InvertAdaptLuminance(gAp);
            var bp = InvertAdaptLuminance(bAp);

            // Leaves the cone space. The blue channel passes through unchanged because _mHpe's
            // third row is (0, 0, 1).
            var r_ = _mHpeInv[0] * rp + _mHpeInv[1] * gp + _mHpeInv[2] * bp;
            var g_ = _mHpeInv[3] * rp + _mHpeInv[4] * gp + _mHpeInv[5] * bp;
            var b_ = bp;

            var rac = _mCat02[0] * r_ + _mCat02[1] * g_ + _mCat02[2] * b_;
            var gac = _mCat02[3] * r_ + _mCat02[4] * g_ + _mCat02[5] * b_;
            var bac = _mCat02[6] * r_ + _mCat02[7] * g_ + _mCat02[8] * b_;

            // Recomputes the white's RGB so each channel can be divided by the same factor
            // GetCorrespondingRgb multiplied it by.
            GetRgbValues(_whitePoint, out var rw, out var gw, out var bw);
            var rc = rac / (_d * _whitePoint.Y / rw + 1.0d - _d);
            var gc = gac / (_d * _whitePoint.Y / gw + 1.0d - _d);
            var bc = bac / (_d * _whitePoint.Y / bw + 1.0d - _d);

            var x = _mCat02Inv[0] * rc + _mCat02Inv[1] * gc + _mCat02Inv[2] * bc;
            var y = _mCat02Inv[3] * rc + _mCat02Inv[4] * gc + _mCat02Inv[5] * bc;
            var z = _mCat02Inv[6] * rc + _mCat02Inv[7] * gc + _mCat02Inv[8] * bc;

            return new CieXYZ(x, y, z);
        }

        /// <summary>
        /// Maps the UCS coordinates back to appearance values, then follows GetXyzFromCam02, so the
        /// same WhitePoint precondition applies.
        /// </summary>
        public CieXYZ GetXyzFromCam02Ucs(CieCamUcs camUcs)
        {
            var conv = new UcsConversion();
            var cam = conv.ToCam(camUcs);

            return GetXyzFromCam02(cam);
        }

        /// <summary>
        /// The white is passed in here and adapted alongside the sample. WhitePoint and _aWhite are
        /// neither read nor changed.
        /// </summary>
        public CieCamUcs GetCam02UcsFromXyz(CieXYZ white, CieXYZ test)
        {
            double r;
            double g;
            double b;
            GetRgbValues(test, out r, out g, out b);

            double rw;
            double gw;
            double bw;
            GetRgbValues(white, out rw, out gw, out bw);

            double rc;
            double gc;
            double bc;
            // Both the sample and the white are adapted relative to the white. With D = 1 the
            // white's own channels all become white.Y.
            GetCorrespondingRgb(r, g, b, rw, gw, bw, white.Y, out rc, out gc, out bc);

            double rWc;
            double gWc;
            double bWc;
            GetCorrespondingRgb(rw, gw, bw, rw, gw, bw, white.Y, out rWc, out gWc, out bWc);

            double rAp;
            double gAp;
            double bAp;
            // Clamps negative channels and compresses them. Each output is at least 0.1, which
            // keeps the later denominators positive.
            GetAdaptedRgbValues(rc, gc, bc, out rAp, out gAp, out bAp);

            double rWap;
            double gWap;
            double bWap;
            GetAdaptedRgbValues(rWc, gWc, bWc, out rWap, out gWap, out bWap);

            // Builds the two opponent axes from the compressed channels. Their angle becomes the
            // hue and their length feeds t.
            var a = rAp - 12.0 * gAp / 11.0 + bAp / 11.0;
            var bb = (rAp + gAp - 2.0 * bAp) / 9.0;
            var jsHue = GetHueAngle(a, bb);
            var hueInRadians = jsHue.ToRadian();

            var e = .25 * (Math.Cos(hueInRadians + 2) + 3.8);
            // The denominator is at least 0.1 + 0.1 + 0.105 = 0.305, because every adapted
            // response is at least 0.1, so it cannot be zero.
            var t = 3846.153846153846 * _nc * _nbb * (e * Math.Sqrt(a * a + bb * bb)) /
                    (rAp + gAp + 1.05 * bAp);
            var aW = (2.0 * rAp + gAp + .05 * bAp - .305) * _nbb;
            var aWhite = (2.0 * rWap + gWap + .05 * bWap - .305) * _nbb;
            // For a sample equal to the white, aW equals aWhite and J is exactly 100. With the
            // default conditions the exponent c·z is about 1.33.
            var mC = 100.0 * Math.Pow(aW / aWhite, _c * _z); // J
            // Combines the same factors GetXyzFromCam02 later divides out. Keep the two formulas
            // in step if either one changes.
            var cM = Math.Pow(t, .9) * Math.Sqrt(mC / 100.0) * Math.Pow(1.64 - Math.Pow(.29, _n), .73) * Math.Pow(_fl, .25);

            var cam = new CieCam(mC, cM, jsHue);
            var uc = new UcsConversion();
            return uc.ToUcs(cam);
        }

        /// <summary>
        /// Takes the hue from the UCS a' and b' coordinates and delegates to the degree overload.
        /// </summary>
        public void GetHueComposition(CieCamUcs camUcs, out double r, out double y, out double g, out double b)
        {
            GetHueComposition(camUcs.GetHueInDegree(), out r, out y, out g, out b);
        }

        /// <summary>
        /// Splits the 0–400 hue quadrature into four shares that sum to 100, with at most two of
        /// them non-zero. For example, 150 gives y = 50 and g = 50; 350 gives r = 50 and b = 50; 0
        /// gives r = 100.
        /// </summary>
        public void GetHueComposition(double hueInDegree, out double r, out double y, out double g, out double b)
        {
            var hFPrime = GetHueComposition(hueInDegree);

            if (hFPrime > 300)
            {
                r = hFPrime - 300;
            }
            else if (hFPrime < 100)
            {
                r = 100 - hFPrime;
            }
            else
            {
                r = 0;
            }

            if (hFPrime <= 100)
            {
                y = hFPrime;
            }
            else if (hFPrime < 200)
            {
                y = 200 - hFPrime;
            }
            else
            {
                y = 0;
            }

            if (hFPrime > 100 && hFPrime <= 200)
            {
                g = hFPrime - 100;
            }
            else if (hFPrime > 200 && hFPrime < 300)
            {
                g = 300 - hFPrime;
            }
            else if (hFPrime <= 100)
            {
                g = 0;
            }
            else
            {
                g = 0;
            }


            if (hFPrime > 300)
            {
                b = 400 - hFPrime;
            }
            else if (hFPrime > 200)
            {
                b = hFPrime - 200;
            }
            else
            {
                b = 0;
            }
        }

        #region Calcs

        /// <summary>
        /// Converts atan2 to degrees and shifts results for negative b by Std.C360Degree. This is
        /// the same rule CieCamUcs.GetHueInDegree follows.
        /// </summary>
        double GetHueAngle(double a, double b)
        {
            var hueAngle = Std.C360Degree / (2.0 * Math.PI) * Math.Atan2(b, a);
            if (b < 0)
            {
                hueAngle = hueAngle + Std.C360Degree;
            }

            return hueAngle;
        }

        /// <summary>
        /// Solves for b first and derives a through the cot ratio. It is meant for hues where sin
        /// is the larger component, so the divisions by sinHue stay well conditioned. The parameter
        /// n is the numerator r from GetXyzFromCam02.
        /// </summary>
        void GetAandBWhenSinGreaterAsCos(double sinHue, double cosHue, double p1, double p3, double n, ref double a,
                                         ref double b)
        {
            var d = (p1 / sinHue) + ((2 + p3) * (220.0 / 1403.0) * (cosHue / sinHue))
                    - (27.0 / 1403.0) + (p3 * (6300.0 / 1403.0));
            b = n / d;
            a = b * (cosHue / sinHue);
        }

        /// <summary>
        /// This is the mirror of the sine case: a is solved first and b follows through the tan
        /// ratio, with divisions by cosHue.
        /// </summary>
        void GetAandBWhenCosGreaterAsSin(double sinHue, double cosHue, double p1, double p3, double n, ref double a,
                                         ref double b)
        {
            var d = (p1 / cosHue) + ((2 + p3) * (220.0 / 1403.0)) -
                    (sinHue / cosHue) * ((27.0 / 1403.0) - p3 * (6300.0 / 1403.0));
            a = n / d;
            b = a * (sinHue / cosHue);
        }

        /// <summary>
        /// Applies _mCat02 row by row to X, Y and Z.
        /// </summary>
        void GetRgbValues(CieXYZ cie, out double r, out double g, out double b)
        {
            r = _mCat02[0] * cie.X + _mCat02[1] * cie.Y + _mCat02[2] * cie.Z;
            g = _mCat02[3] * cie.X + _mCat02[4] * cie.Y + _mCat02[5] * cie.Z;
            b = _mCat02[6] * cie.X + _mCat02[7] * cie.Y + _mCat02[8] * cie.Z;
        }

        /// <summary>
        /// Blends each channel between no adaptation (factor 1 when D = 0) and full adaptation
        /// (factor y/rw when D = 1). It then leaves the adaptation space through _mCat02Inv and
        /// enters the cone space through _mHpe.
        /// </summary>
        void GetCorrespondingRgb(double r, double g, double b, double rw, double gw, double bw, double y,
                                 out double rp, out double gp, out double bp)
        {
            var rc = (_d * y / rw + 1.0 - _d) * r;
            var gc = (_d * y / gw + 1.0 - _d) * g;
            var bc = (_d * y / bw + 1.0 - _d) * b;
            var rt = _mCat02Inv[0] * rc + _mCat02Inv[1] * gc + _mCat02Inv[2] * bc;
            var gt = _mCat02Inv[3] * rc + _mCat02Inv[4] * gc + _mCat02Inv[5] * bc;
            var bt = _mCat02Inv[6] * rc + _mCat02Inv[7] * gc + _mCat02Inv[8] * bc;

            rp = _mHpe[0] * rt + _mHpe[1] * gt + _mHpe[2] * bt;
            gp = _mHpe[3] * rt + _mHpe[4] * gt + _mHpe[5] * bt;
            bp = bt;
        }

        /// <summary>
        /// Clamping to zero comes first, because Math.Pow with a negative base and the fractional
        /// exponent 0.42 returns NaN.
        /// </summary>
        void GetAdaptedRgbValues(double r, double g, double b, out double ra, out double ga, out double ba)
        {
            if (r < 0)
            {
                r = 0;
            }

            if (g < 0)
            {
                g = 0;
            }

            if (b < 0)
            {
                b = 0;
            }

            ra = AdaptLuminance(r);
            ga = AdaptLuminance(g);
            ba = AdaptLuminance(b);
        }

        /// <summary>
        /// Compresses a response into the range from 0.1 up to 400.1. For example, 0 gives exactly
        /// 0.1.
        /// </summary>
        double AdaptLuminance(double coneResponse)
        {
            var xx = Math.Pow((_fl * coneResponse / 100.0), .42d);

            return (400.0 * xx) / (xx + 27.13) + 0.1d;
        }

        /// <summary>
        /// Reverses AdaptLuminance while keeping the side of 0.1 through sign, so inputs below 0.1
        /// come back negative. The magnitude of xx must stay below 400 for the power base to be
        /// positive.
        /// </summary>
        double InvertAdaptLuminance(double coneResponse)
        {
            // find out where we belong in depending on sign
            double sign;
            var xx = coneResponse - 0.1d;
            if (xx > 0)
            {
                sign = 1;
            }
            else if (xx < 0)
            {
                sign = -1;
            }
            else
            {
                sign = 0;
            }

            // abs value
            var ax = Math.Abs(xx);
            var lr = Math.Pow(27.13d * ax / (400.0d - ax), 1.0d / .42d);
            var ratioToFactorLa = sign * 100.0d;

            // Undoes the FL/100 scaling applied inside AdaptLuminance.
            return ratioToFactorLa / _fl * lr;
        }

        /// <summary>
        /// Interpolates the hue angle piecewise between the breakpoints 20.14, 90, 164.25 and
        /// 237.53, producing 0–400. The ends meet: h = 0 and h = 360 both give 385.9, and h
        /// approaching 20.14 from below reaches 400, which wraps to 0.
        /// </summary>
        double GetHueComposition(double hueInDegree)
        {
            var h = hueInDegree;

            if (hueInDegree < 20.14)
            {
                var e = h / .856 + (20.14 - h) / .8;

                return 385.9 + 14.1 * h / .856 / e;
            }
            if (h < 90)
            {
                return 100.0 * (h - 20.14) / .8 / ((h - 20.14) / .8 + (90.0 - h) / .7);
            }
            if (h < 164.25)
            {
                return 100.0 + 100.0 * (h - 90.0) / .7 / ((h - 90.0) / .7 + (164.25 - h) / 1.0);
            }
            if (h < 237.53)
            {
                return 200.0 + 100 * (h - 164.25) / 1.0 / ((h - 164.25) / 1.0 + (237.53 - h) / 1.2);
            }

            return 300.0 + 85.9 * (h - 237.53) / 1.2 / ((h - 237.53) / 1.2 + (360.0 - h) / .856);
        }

        #endregion
    }

    /// <summary>
    /// Holds the uniform-space lightness J and the Cartesian pair A and B produced by
    /// UcsConversion.ToUcs.
    /// </summary>
    public struct CieCamUcs
    {
        public CieCamUcs(double j, double a, double b)
        {
            J = j;
            A = a;
            B = b;
        }

        public double J { get; set; }

        public double A { get; set; }

        public double B { get; set; }

        /// <summary>
        /// Gives the angle of (A, B) in degrees. Negative B values are shifted by Std.C360Degree.
        /// </summary>
        public double GetHueInDegree()
        {
            var hAngle = Std.C360Degree / (2.0 * Math.PI) * Math.Atan2(B, A);
            if (B < 0)
            {
                hAngle += Std.C360Degree;
            }

            return hAngle;
        }

        public override string ToString() => $"J'{J:F2} a'{A:F2} b'{B:F2} > h{GetHueInDegree():F1}";
    }

    /// <summary>
    /// Holds stateless chromaticity formulas. Each one is a direct expression with no validation.
    /// </summary>
    public class CieFormulas
    {
        /// <summary>
        /// Uses one polynomial in 1/cct above 7000 and another polynomial at or below it.
        /// </summary>
        public static double GetCieXForCct(double cct) =>
            cct > 7000
                ? -2006400000 / Math.Pow(cct, 3) + 1901800 / Math.Pow(cct, 2) + 247.48 / cct + .23704
                : -4607000000 / Math.Pow(cct, 3) + 2967800 / Math.Pow(cct, 2) + 99.11 / cct + .244063;

        /// <summary>
        /// Computes a quadratic in x, intended to take the result of GetCieXForCct.
        /// </summary>
        public static double GetCieYForCct(double x) => -3.0 * (x * x) + 2.87d * x - .275d;

        public static double GetScaleM1(double x, double y) => (5.9114 * y - 1.7703 * x - 1.3515) / (0.0241 + 0.2562 * x - 0.7341 * y);

        public static double GetScaleM2(double x, double y) => (30.0717 * y - 31.4424 * x + 0.03) / (0.0241 + 0.2562 * x - 0.7341 * y);

        /// <summary>
        /// Computes u = 4X/(X + 15Y + 3Z). Because the ratio is unchanged by scaling, x, y, z
        /// chromaticities give the same result as tristimulus values.
        /// </summary>
        public static double GetUValue(double x, double y, double z) => 4 * x / (x + 15 * y + 3 * z);

        /// <summary>
        /// Computes v = 6Y/(X + 15Y + 3Z), over the same denominator as GetUValue.
        /// </summary>
        public static double GetVValue(double x, double y, double z) => 6 * y / (x + 15 * y + 3 * z);

        /// <summary>
        /// Measures the distance from the fixed point (0.292, 0.24) and subtracts a sixth-order
        /// polynomial evaluated at the angle to that point.
        /// </summary>
        public static double GetDuv1960(double u, double v)
        {
            var u0 = 0.292;
            var v0 = 0.24;

            var a = u - u0;
            var b = v - v0;

            var distUv = Math.Sqrt(a * a + b * b);
            // Acos returns 0 to π whatever the sign of b, so points mirrored across the horizontal
            // line through v0 get the same angle.
            var angleUv = Math.Acos(a / distUv);

            var distBb = -.00616793 * Math.Pow(angleUv, 6) + .0893944 * Math.Pow(angleUv, 5) - .5179722 * Math.Pow(angleUv, 4) +
                         1.5317403d * Math.Pow(angleUv, 3) - 2.4243787 * Math.Pow(angleUv, 2) + 1.925865d * angleUv - 0.471106d;

            return distUv - distBb;
        }
    }

    /// <summary>
    /// Inverts CIELAB relative to White. K·E ≈ 8.0 is the lightness threshold between the cube
    /// branch and the linear branch.
    /// </summary>
    public class CieLab
    {
        const double K = 903.3;
        const double E = 0.008856;

        public CieLab(CieXYZ white) => White = white;

        public CieXYZ White { get; set; }

        /// <summary>
        /// For example, L = 100 with a = b = 0 gives fx = fy = fz = 1, all ratios 1, and so White
        /// scaled by 0.01.
        /// </summary>
        public CieXYZ ToXyz(double l, double a, double b)
        {
            var fy = (l + 16.0d) / 116.0d;
            var fx = a / 500.0d + fy;
            var fz = fy - b / 200.0d;
            double xr;
            if (Math.Pow(fx, 3) > E)
            {
                xr = Math.Pow(fx, 3);
            }
            else
            {
                xr = ((116.0d * fx) - 16.0d) / K;
            }

            double yr;
            // Lightness is tested against K·E directly, while x and z test the cube of their f
            // value against E.
            if (l > K * E)
            {
                yr = Math.Pow((l + 16.0d) / 116.0d, 3);
            }
            else
            {
                yr = l / K;
            }

            double zr;
            if (Math.Pow(fz, 3) > E)
            {
                zr = Math.Pow(fz, 3);
            }
            else
            {
                zr = ((116 * fz) - 16.0d) / K;
            }

            var color = new CieXYZ(xr * White.X, yr * White.Y, zr * White.Z);
            // Scales the result by 0.01, so a White with Y = 100 yields Y up to 1.
            return color.GetNormalized();
        }
    }

    public struct CieUvUcs
    {
        public CieUvUcs(double u, double v)
        {
            U = u;
            V = v;
        }

        public double U { get; }

        public double V { get; }
    }

    /// <summary>
    /// Holds immutable X, Y and Z plus a settable Brightness. Brightness starts at 0 and is not
    /// read by any code here.
    /// </summary>
    public struct CieXYZ
    {
        const double F = 0.01;

        /// <summary>
        /// Z defaults to 1 when only x and y are given.
        /// </summary>
        public CieXYZ(double x, double y, double z = 1)
        {
            X = x;
            Y = y;
            Z = z;
            Brightness = 0;
        }

        public double X { get; }

        public double Y { get; }

        public double Z { get; }

        public double Brightness { get; set; }

        /// <summary>
        /// Multiplies each component by 0.01. The copy has Brightness reset to 0.
        /// </summary>
        public CieXYZ GetNormalized() => new CieXYZ(X * F, Y * F, Z * F);

        public override string ToString() => $"X{X:F2} Y{Y:F2} Z{Z:F2}";
    }

    /// <summary>
    /// Describes a cone by its axis direction and beam angle, with polar-angle bounds clamped to
    /// 0–180.
    /// </summary>
    [DebuggerDisplay("BeamAngle = {BeamAngleInDegree.ToString()}")]
    public struct Cone3D
    {
        public Cone3D(SpherePoint3D direction, double beamAngleInDegree)
        {
            BeamAngleInDegree = beamAngleInDegree;
            Direction = direction;
            // Computed only here, so assigning Direction later leaves DirectionAsVector3D
            // unchanged.
            DirectionAsVector3D = Direction.ToVector3D();
        }

        public double BeamAngleInDegree { get; set; }

        public SpherePoint3D Direction { get; set; }

        public double StartGAngleInDegree
        {
            get
            {
                // Subtracts the beam angle from the axis angle and clamps at Std.G0Degree. For
                // example, an axis at 10° with a 30° beam gives the clamped value.
                var angleInDegree = Direction.ThetaInDegree - BeamAngleInDegree;
                if (angleInDegree < Std.G0Degree)
                {
                    angleInDegree = Std.G0Degree;
                }

                return angleInDegree;
            }
        }

        public double TargetGAngleInDegree
        {
            get
            {
                // Adds the beam angle and clamps at Std.G180Degree.
                var angleInDegree = Direction.ThetaInDegree + BeamAngleInDegree;
                if (angleInDegree > Std.G180Degree)
                {
                    angleInDegree = Std.G180Degree;
                }

                return angleInDegree;
            }
        }

        public Vector3D DirectionAsVector3D { get; }

        /// <summary>
        /// Compares an angle supplied by the caller against the beam angle. The boundary itself
        /// counts as inside.
        /// </summary>
        public bool IsInsideCone(double angleInDegree) => angleInDegree <= BeamAngleInDegree;
    }

    /// <summary>
    /// Stores three axes and an origin. Default uses the unit axes at zero.
    /// </summary>
    [DebuggerDisplay("Origin = {Origin} XAxis = {XAxis}, YAxis = {YAxis}, ZAxis = {ZAxis}")]
    [DebuggerStepThrough]
    public struct CoordSys3D
    {
        public static CoordSys3D Default = new CoordSys3D(Vector3D.Zero, Vector3D.XAxis, Vector3D.YAxis, Vector3D.ZAxis);

        public CoordSys3D(Vector3D origin, Vector3D xAxis, Vector3D yAxis, Vector3D zAxis)
        {
            XAxis = xAxis;
            YAxis = yAxis;
            ZAxis = zAxis;
            Origin = origin;
        }

        public Vector3D XAxis { get; }

        public Vector3D YAxis { get; }

        public Vector3D ZAxis { get; }

        public Vector3D Origin { get; }

        /// <summary>
        /// Each output component is the dot product of the vector with one axis. Origin is not
        /// subtracted, so this rotates but does not translate.
        /// </summary>
        public Vector3D TransformIntoMyCoordSys(Vector3D vector)
        {
            var x = vector.X;
            var y = vector.Y;
            var z = vector.Z;
            return new Vector3D(x * XAxis.X + y * XAxis.Y + z * XAxis.Z, x * YAxis.X + y * YAxis.Y + z * YAxis.Z,
                                x * ZAxis.X + y * ZAxis.Y + z * ZAxis.Z);
        }
    }

    /// <summary>
    /// Provides numeric helpers shared by the colour and geometry code.
    /// </summary>
    public static class DoubleExtension
    {
        /// <summary>
        /// Only ±0 satisfies this, because double.Epsilon is the smallest positive double.
        /// </summary>
        public static bool IsZero(this double value) => Math.Abs(value) < double.Epsilon;

        public static bool IsZero(this double value, double epsilon) => Math.Abs(value) < epsilon;

        public static bool IsNegative(this double value) => value < 0;

        public static bool IsPositive(this double value) => value > 0;

        public static double Clamp(this double value, double min, double max)
        {
            if (value < min)
            {
                return min;
            }
            return value > max ? max : value;
        }

        /// <summary>
        /// With the default epsilon this is exact equality. Matrix4X4 relies on that when checking
        /// w.
        /// </summary>
        public static bool IsEqual(this double firstValue, double secondValue, double epsilon = double.Epsilon) =>
            Math.Abs(firstValue - secondValue) < epsilon;

        /// <summary>
        /// Convert.ToInt32 rounds halves to even (2.5 becomes 2) and throws OverflowException
        /// outside the int range.
        /// </summary>
        public static int ToInt(this double value) => Convert.ToInt32(value);

        public static double ToRadian(this double degreeAngle) => degreeAngle * Math.PI / 180.0;

        public static double ToDegree(this double radianAngle) => radianAngle * 180.0 / Math.PI;

        /// <summary>
        /// Scales a relative value by flux over Std.ReferenceFlux.
        /// </summary>
        public static double ToAbsoluteCandela(this double relative, double flux) => relative * (flux / Std.ReferenceFlux);

        // to unit 1.0
        public static void Normalize(this double[] vector)
        {
            // Divides by the largest element, so [2, 4] becomes [0.5, 1]. A negative maximum flips
            // signs, and an empty array makes Max throw InvalidOperationException.
            var max = vector.Max();
            var mulBy = 1.0 / max;
            for (var n = 0; n < vector.Length; n++)
            {
                vector[n] *= mulBy;
            }
        }

        /// <summary>
        /// Multiplies every element in place, so the caller's array changes.
        /// </summary>
        public static void Scale(this double[] vector, double scale)
        {
            for (var n = 0; n < vector.Length; n++)
            {
                vector[n] *= scale;
            }
        }
    }

    /// <summary>
    /// Stores a 3×3 matrix row-major in M, indexed as [row, column].
    /// </summary>
    public class Matrix3X3
    {
        public double[,] M { get; } = new double[3, 3];

        public Matrix3X3()
        {
        }

        public Matrix3X3(double a11, double a12, double a13, double a21, double a22, double a23, double a31,
                         double a32, double a33)
        {
            M[0, 0] = a11;
            M[0, 1] = a12;
            M[0, 2] = a13;
            M[1, 0] = a21;
            M[1, 1] = a22;
            M[1, 2] = a23;
            M[2, 0] = a31;
            M[2, 1] = a32;
            M[2, 2] = a33;
        }

        public double this[int row, int n]
        {
            get => M[row, n];
            set => M[row, n] = value;
        }

        /// <summary>
        /// Returns a copy of one row as a vector. GetAdjoint and GetInverse combine these with the
        /// Vector3D operators.
        /// </summary>
        public Vector3D this[int row] => new Vector3D(M[row, 0], M[row, 1], M[row, 2]);

        /// <summary>
        /// Multiplies by the reciprocal, so s = 0 produces infinities rather than an exception.
        /// </summary>
        public static Matrix3X3 operator /(Matrix3X3 m, double s)
        {
            var si = 1.0 / s;
            return new Matrix3X3(m[0, 0] * si, m[0, 1] * si, m[0, 2] * si, m[1, 0] * si, m[1, 1] * si, m[1, 2] * si,
                                 m[2, 0] * si, m[2, 1] * si, m[2, 2] * si);
        }

        /// <summary>
        /// Standard row-by-column product. m3 starts as zeros from the default constructor.
        /// </summary>
        public static Matrix3X3 operator *(Matrix3X3 m1, Matrix3X3 m2)
        {
            var m3 = new Matrix3X3();
            for (var row = 0; row < 3; row++)
            {
                for (var column = 0; column < 3; column++)
                {
                    var sum = 0.0;
                    for (var i = 0; i < 3; i++)
                    {
                        sum += m1.M[row, i] * m2.M[i, column];
                    }

                    m3.M[row, column] = sum;
                }
            }

            return m3;
        }

        public static Matrix3X3 operator +(Matrix3X3 m, Matrix3X3 n) => new Matrix3X3(m[0, 0] + n[0, 0], m[0, 1] + n[0, 1],
            m[0, 2] + n[0, 2], m[1, 0] + n[1, 0], m[1, 1] + n[1, 1], m[1, 2] + n[1, 2], m[2, 0] + n[2, 0],
            m[2, 1] + n[2, 1], m[2, 2] + n[2, 2]);

        /// <summary>
        /// Combines row 0 of GetAdjoint with row 0 of this matrix to form the divisor, then divides
        /// the transposed result by it.
        /// </summary>
        public Matrix3X3 GetInverse()
        {
            var adjoint = GetAdjoint();
            var deter = adjoint[0] * this[0];
            return adjoint.GetTranspose() / deter;
        }

        /// <summary>
        /// Each row is built from the other two rows of this matrix, paired cyclically as (1,2),
        /// (2,0) and (0,1) through Vector3D's % operator.
        /// </summary>
        public Matrix3X3 GetAdjoint()
        {
            var m = new Matrix3X3();

            var a = this[1] % this[2];
            var b = this[2] % this[0];
            var c = this[0] % this[1];

            m[0, 0] = a[0];
            m[0, 1] = a[1];
            m[0, 2] = a[2];
            m[1, 0] = b[0];
            m[1, 1] = b[1];
            m[1, 2] = b[2];
            m[2, 0] = c[0];
            m[2, 1] = c[1];
            m[2, 2] = c[2];

            return m;
        }

        /// <summary>
        /// Returns a new matrix. This instance is not changed.
        /// </summary>
        public Matrix3X3 GetTranspose()
        {
            var m = new Matrix3X3
            {
                [0, 0] = M[0, 0],
                [0, 1] = M[1, 0],
                [0, 2] = M[2, 0],
                [1, 0] = M[0, 1],
                [1, 1] = M[1, 1],
                [1, 2] = M[2, 1],
                [2, 0] = M[0, 2],
                [2, 1] = M[1, 2],
                [2, 2] = M[2, 2]
            };

            return m;
        }

        public static Matrix3X3 Unity() => new Matrix3X3(1, 0, 0, 0, 1, 0, 0, 0, 1);
    }

    /// <summary>
    /// A new instance is all zeros, not identity. RotateArbitrary is the only public member that
    /// fills it.
    /// </summary>
    public class Matrix4X4
    {
        public double[,] M { get; private set; } = new double[4, 4];

        public static Matrix4X4 operator *(Matrix4X4 m1, Matrix4X4 m2)
        {
            var m3 = new Matrix4X4();
            for (var row = 0; row < 4; row++)
            {
                for (var column = 0; column < 4; column++)
                {
                    var j = 0;
                    var sum = 0.0;
                    for (; j < 4; j++)
                    {
                        sum += m1.M[row, j] * m2.M[j, column];
                    }

                    m3.M[row, column] = sum;
                }
            }

            return m3;
        }

        /// <summary>
        /// Treats v as a point with w = 1 and divides by w unless it equals exactly 1.0, as IsEqual
        /// does with its default epsilon.
        /// </summary>
        public static Vector3D operator *(Matrix4X4 m, Vector3D v)
        {
            var x = m.M[0, 0] * v[0] + m.M[0, 1] * v[1] + m.M[0, 2] * v[2] + m.M[0, 3];
            var y = m.M[1, 0] * v[0] + m.M[1, 1] * v[1] + m.M[1, 2] * v[2] + m.M[1, 3];
            var z = m.M[2, 0] * v[0] + m.M[2, 1] * v[1] + m.M[2, 2] * v[2] + m.M[2, 3];
            var w = m.M[3, 0] * v[0] + m.M[3, 1] * v[1] + m.M[3, 2] * v[2] + m.M[3, 3];
            if (!w.IsEqual(1.0))
            {
                x /= w;
                y /= w;
                z /= w;
            }

            return new Vector3D(x, y, z);
        }

        /// <summary>
        /// Swaps only pairs with n &lt; j, so each off-diagonal pair is exchanged once and the
        /// diagonal stays put.
        /// </summary>
        public void Transpose()
        {
            for (var n = 0; n < 4; n++)
            {
                for (var j = 0; j < 4; j++)
                {
                    if (n < j)
                    {
                        var dummy = M[n, j];
                        M[n, j] = M[j, n];
                        M[j, n] = dummy;
                    }
                }
            }
        }

        /// <summary>
        /// The angle is passed straight to RotateArbitrary, so it is in radians.
        /// </summary>
        public static void Rotate(Vector3D center, Vector3D axis, double angle, ref Vector3D vector)
        {
            var m = new Matrix4X4();
            m.RotateArbitrary(center, axis, angle);
            vector = m * vector;
        }

        /// <summary>
        /// Replaces each element through the list indexer, so the caller's list is updated.
        /// </summary>
        public static void Rotate(Vector3D center, Vector3D axis, double angle, IList<Vector3D> points)
        {
            var m = new Matrix4X4();
            m.RotateArbitrary(center, axis, angle);
            for (var i = 0; i < points.Count; i++)
            {
                points[i] = m * points[i];
            }
        }

        /// <summary>
        /// Translates by −origin, rotates, then translates back (m1 · m · m2), turning points about
        /// a line through origin. The rotation part assumes a unit axis. For example, (1, 0, 0)
        /// about Z by π/2 gives (0, 1, 0).
        /// </summary>
        public void RotateArbitrary(Vector3D origin, Vector3D axis, double phiInRadian)
        {
            var m1 = new Matrix4X4();
            m1.SetTranslation(origin);

            var m2 = new Matrix4X4();
            m2.SetTranslation(-origin);

            var c = Math.Cos(phiInRadian);
            var s = Math.Sin(phiInRadian);
            var x = axis[0];
            var y = axis[1];
            var z = axis[2];
            var xx = x * x;
            var yy = y * y;
            var zz = z * z;

            var m = new Matrix4X4();
            m.M[0, 0] = xx + c * (1 - xx);
            m.M[0, 1] = x * y * (1 - c) - z * s;
            m.M[0, 2] = z * x * (1 - c) + y * s;
            m.M[0, 3] = 0;
            m.M[1, 0] = x * y * (1 - c) + z * s;
            m.M[1, 1] = yy + c * (1 - yy);
            m.M[1, 2] = y * z * (1 - c) - x * s;
            m.M[1, 3] = 0;
            m.M[2, 0] = z * x * (1 - c) - y * s;
            m.M[2, 1] = y * z * (1 - c) + x * s;
            m.M[2, 2] = zz + c * (1.0 - zz);
            m.M[2, 3] = 0;
            m.M[3, 0] = 0;
            m.M[3, 1] = 0;
            m.M[3, 2] = 0;
            m.M[3, 3] = 1;

            // Takes the array of the product instead of copying values, discarding whatever M
            // held.
            M = (m1 * m * m2).M;
        }

        void SetToUnity()
        {
            for (var r = 0; r < 4; r++)
            {
                for (var c = 0; c < 4; c++)
                {
                    M[r, c] = r == c ? 1.0 : 0.0;
                }
            }
        }

        /// <summary>
        /// Resets to identity first, so only the translation column differs from unity.
        /// </summary>
        void SetTranslation(Vector3D v)
        {
            SetToUnity();
            M[0, 3] = v.X;
            M[1, 3] = v.Y;
            M[2, 3] = v.Z;
        }
    }
}

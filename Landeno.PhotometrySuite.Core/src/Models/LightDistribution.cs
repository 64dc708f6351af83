using System;
using System.Collections.Generic;
using System.Linq;
using Landeno.PhotometrySuite.Core.BaseFormat;
using Landeno.PhotometrySuite.Core.DataInterface;
using Landeno.PhotometrySuite.Core.Enums;
using Landeno.PhotometrySuite.Core.Interfaces;
using Landeno.PhotometrySuite.Core.MathFunctions;
using Landeno.PhotometrySuite.ErrorHandling.Public;

namespace Landeno.PhotometrySuite.Core.Models;

/// <summary>
/// A light distribution in the C-gamma system. The readers fill the half planes (C planes with
/// the intensities in cd/klm at the gamma angles); the table, its symmetry completion and the
/// fluxes are built from them when first needed after a change.
/// </summary>
public class LightDistribution : ILightDistribution, ILightDistributionCalculator, ILightDistributionImportExport, IChangeableLightDistribution
{
    private const double AngleTolerance = 1e-6;

    private readonly double _ldcTypeThreshold;
    private readonly object _sync = new();
    private double[] _gAngles = Array.Empty<double>();
    private LdtSymmetry _symmetry;
    private bool _dirty = true;
    private Halfplane[] _builtPlanes = Array.Empty<Halfplane>();
    private double[] _cAngles = Array.Empty<double>();
    private double[][] _table = Array.Empty<double[]>();
    private IntegratedFluxes _integratedFluxes;

    public LightDistribution(IMessageHandler msgHandler, double totalFlux, bool isAbsolutePhotometry, double ldcTypeThreshold)
    {
        MsgHandler = msgHandler ?? new MessageHandler();
        TotalFlux = totalFlux;
        IsAbsolutePhotometry = isAbsolutePhotometry;
        _ldcTypeThreshold = ldcTypeThreshold;
    }

    /// <summary>
    /// A distribution from a table laid out per C plane (index c * gAngles.Length + g). Planes the
    /// symmetry implies and the table lacks are added.
    /// </summary>
    public LightDistribution(IMessageHandler msgHandler, double[] cAngles, double[] gAngles, double[] iValues,
        LdtSymmetry symmetry, double totalFlux, bool isAbsolutePhotometry, double ldcTypeThreshold)
        : this(msgHandler, totalFlux, isAbsolutePhotometry, ldcTypeThreshold)
    {
        _gAngles = gAngles.ToArray();
        _symmetry = symmetry;
        for (var c = 0; c < cAngles.Length; c++)
        {
            Halfplanes.Add(new Halfplane(cAngles[c], iValues.Skip(c * gAngles.Length).Take(gAngles.Length)));
        }

        RecalculateLightDistribution();
    }

    /// <summary>
    /// A copy of <paramref name="source"/>.
    /// </summary>
    public LightDistribution(ILightDistribution source)
        : this(source is LightDistribution ld ? ld.MsgHandler : new MessageHandler(), source.CAngles, source.GAngles,
            source.IValues, source.LdtSymmetry, source.TotalFlux, source.IsAbsolutePhotometry,
            source is LightDistribution l ? l._ldcTypeThreshold : Std.PercentageTreshold)
    {
    }

    #region ILightDistributionImportExport

    public List<Halfplane> Halfplanes { get; } = new();

    public IMessageHandler MsgHandler { get; }

    public void SetGAngles(double[] gAngles)
    {
        _gAngles = gAngles.ToArray();
        _dirty = true;
    }

    public void AddGAnglesForLowerHemisphere(ref int count)
    {
        count = 0;
        if (_gAngles.Length == 0 || _gAngles[0] <= Std.G0Degree + AngleTolerance)
        {
            return;
        }

        var step = _gAngles.Length > 1 ? _gAngles[1] - _gAngles[0] : _gAngles[0];
        var added = new List<double>();
        for (var g = Std.G0Degree; g < _gAngles[0] - AngleTolerance; g += step)
        {
            added.Add(g);
        }

        count = added.Count;
        _gAngles = added.Concat(_gAngles).ToArray();
        _dirty = true;
    }

    public void SetIntensitiesToZeroForLowerHemisphere(ref int count)
    {
        if (count <= 0)
        {
            return;
        }

        foreach (var plane in Halfplanes)
        {
            plane.Values = new double[count].Concat(plane.Values).ToArray();
        }

        _dirty = true;
    }

    public void SetSymmetry(LdtSymmetry symmetry)
    {
        _symmetry = symmetry;
        _dirty = true;
    }

    public void SortHalfplanes()
    {
        var sorted = Halfplanes.OrderBy(h => h.Angle).ToList();
        Halfplanes.Clear();
        Halfplanes.AddRange(sorted);
    }

    #endregion

    #region ILightDistribution

    public double[] CAngles => Build()._cAngles.ToArray();

    public double[] GAngles => _gAngles.ToArray();

    public double[] IValues
    {
        get
        {
            Build();
            var values = new double[_cAngles.Length * _gAngles.Length];
            for (var c = 0; c < _cAngles.Length; c++)
            {
                for (var g = 0; g < _gAngles.Length; g++)
                {
                    values[c * _gAngles.Length + g] = Value(c, g);
                }
            }

            return values;
        }
    }

    public double CIncrement => MathFunctionsEquidistance(Build()._cAngles);

    public double GIncrement => MathFunctionsEquidistance(_gAngles);

    public double TotalFlux { get; private set; }

    public LdtSymmetry LdtSymmetry => _symmetry;

    public bool IsAbsolutePhotometry { get; internal set; }

    #endregion

    #region IChangeableLightDistribution

    public void RecalculateLightDistribution(bool useFastInterpolation = false)
    {
        _dirty = true;
        Build();
    }

    public void SetNewTotalFlux(double totalFlux)
    {
        TotalFlux = totalFlux;
        _dirty = true;
    }

    public void MultiplyITableWithFactor(double factor)
    {
        foreach (var plane in Halfplanes)
        {
            plane.Values = plane.Values.Select(v => v * factor).ToArray();
        }

        _dirty = true;
    }

    public void RotateZAxisBy(double angleInDegree)
    {
        foreach (var plane in Halfplanes)
        {
            plane.Angle = (plane.Angle + angleInDegree).CheckAngleRangeForC();
        }

        // A turn by a multiple of 180° keeps each symmetry plane, one by an odd multiple of 90°
        // swaps C0-C180 and C90-C270; any other turn keeps only the rotational symmetry.
        var quarterTurns = angleInDegree / Std.C90Degree;
        var isQuarterTurn = Math.Abs(quarterTurns - Math.Round(quarterTurns)) < AngleTolerance;
        var isOddQuarterTurn = isQuarterTurn && Math.Abs(Math.Round(quarterTurns)) % 2 == 1;
        if (!isQuarterTurn && _symmetry != LdtSymmetry.Symmetry1)
        {
            _symmetry = LdtSymmetry.Symmetry0;
        }
        else if (isOddQuarterTurn && _symmetry == LdtSymmetry.Symmetry2)
        {
            _symmetry = LdtSymmetry.Symmetry3;
        }
        else if (isOddQuarterTurn && _symmetry == LdtSymmetry.Symmetry3)
        {
            _symmetry = LdtSymmetry.Symmetry2;
        }

        SortHalfplanes();
        _dirty = true;
    }

    public bool DoesIdOmegaDifferFromLampFlux(double tolerance)
    {
        var sum = IntegratedFluxes.NormalizedSum;
        return Math.Abs(sum / Std.ReferenceFlux - 1) > tolerance;
    }

    public double CorrectITableInCaseOfAbsPhotometry(double tolerance)
    {
        var sum = IntegratedFluxes.NormalizedSum;
        if (IsAbsolutePhotometry && sum > 0 && DoesIdOmegaDifferFromLampFlux(tolerance))
        {
            MultiplyITableWithFactor(Std.ReferenceFlux / sum);
        }

        return GetLightOutputRatio();
    }

    #endregion

    #region ILightDistributionCalculator

    public IntegratedFluxes IntegratedFluxes => Build()._integratedFluxes;

    public double GetIntensity(InterpolationType interpolationType, double cInDegree, double gInDegree, bool considerLoss = false)
    {
        Build();
        var value = interpolationType switch
        {
            InterpolationType.Nearest => GetNearest(cInDegree, gInDegree),
            InterpolationType.OverallAverage => GetAverage(gInDegree),
            _ => GetLinear(cInDegree, gInDegree),
        };
        return considerLoss ? value : value * EffectiveFactor;
    }

    public double GetLuminance(ILightEmittingObject leo, InterpolationType interpolationType, double cInDegree, double gInDegree, double flux)
    {
        var area = leo.GetProjectedArea(cInDegree, gInDegree);
        if (area <= 0)
        {
            return 0;
        }

        return GetIntensity(interpolationType, cInDegree, gInDegree, true) * flux / Std.ReferenceFlux / area;
    }

    public double GetFluxZone(double gStartInDegree, double gEndInDegree, bool normalized) =>
        GetFluxZone(gStartInDegree, gEndInDegree, Std.C0Degree, Std.C360Degree, normalized);

    public double GetFluxZone(double gStartInDegree, double gEndInDegree, double cStartInDegree, double cEndInDegree, bool normalized)
    {
        Build();
        var flux = IntegrateBox(gStartInDegree, gEndInDegree, cStartInDegree, cEndInDegree);
        return normalized ? flux : flux * EffectiveFactor;
    }

    public double GetFluxZone(Cone3D cone)
    {
        Build();
        var axis = Vector3D.Normalize(cone.DirectionAsVector3D);
        var flux = 0.0;
        for (var c = 0; c < _cAngles.Length; c++)
        {
            var (cLow, cHigh) = CRange(c);
            for (var g = 0; g < _gAngles.Length; g++)
            {
                var direction = new SpherePoint3D(_cAngles[c], _gAngles[g], 1).ToVector3D();
                var angle = Math.Acos(Math.Max(-1, Math.Min(1, direction * axis))).ToDegree();
                if (angle <= cone.BeamAngleInDegree + AngleTolerance)
                {
                    var (gLow, gHigh) = GRange(g);
                    flux += Value(c, g) * (cHigh - cLow).ToRadian() * (Math.Cos(gLow.ToRadian()) - Math.Cos(gHigh.ToRadian()));
                }
            }
        }

        return flux;
    }

    public double GetLightOutputRatio() => IntegratedFluxes.NormalizedSum / Std.ReferenceFlux;

    public double GetIntensityFactor() => IsAbsolutePhotometry ? 1.0 : TotalFlux / Std.ReferenceFlux;

    public double GetMaxIntensity()
    {
        Build();
        var max = 0.0;
        for (var c = 0; c < _cAngles.Length; c++)
        {
            for (var g = 0; g < _gAngles.Length; g++)
            {
                max = Math.Max(max, Value(c, g));
            }
        }

        return max * EffectiveFactor;
    }

    public CgDirection GetCgOfMaxIntensity()
    {
        Build();
        var result = new CgDirection();
        var max = double.MinValue;
        for (var c = 0; c < _cAngles.Length; c++)
        {
            for (var g = 0; g < _gAngles.Length; g++)
            {
                if (Value(c, g) > max)
                {
                    max = Value(c, g);
                    result = new CgDirection(_cAngles[c], _gAngles[g]);
                }
            }
        }

        return result;
    }

    public bool TryGetMaxIntensityForSpecificCAngle(double cInDegree, out double maxIntensity)
    {
        maxIntensity = 0;
        Build();
        if (_cAngles.Length == 0 || _gAngles.Length == 0)
        {
            return false;
        }

        maxIntensity = _gAngles.Max(g => GetLinear(cInDegree, g)) * EffectiveFactor;
        return true;
    }

    public bool TryGetCgOfMaxIntensityForSpecificCAngle(double cInDegree, out CgDirection cgDirection, LdcType ldcType = LdcType.Standard)
    {
        Build();
        cgDirection = new CgDirection(cInDegree, 0);
        var gammas = _gAngles.Where(g => ldcType switch
        {
            LdcType.Direct => g <= Std.G90Degree,
            LdcType.Indirect => g >= Std.G90Degree,
            _ => true,
        }).ToArray();
        if (_cAngles.Length == 0 || gammas.Length == 0)
        {
            return false;
        }

        var best = gammas.OrderByDescending(g => GetLinear(cInDegree, g)).First();
        cgDirection = new CgDirection(cInDegree, best);
        return true;
    }

    public bool TryGetBeamAngleForCPlane(double cInDegree, out double beamAngle, LdcType ldcType = LdcType.Standard) =>
        TryGetAngleAtShareOfMaximum(cInDegree, 0.5, ldcType, out beamAngle);

    public bool TryGetFieldAngleForCPlane(double cInDegree, out double fieldAngle, LdcType ldcType = LdcType.Standard) =>
        TryGetAngleAtShareOfMaximum(cInDegree, 0.1, ldcType, out fieldAngle);

    #endregion

    #region private

    private double EffectiveFactor => IsAbsolutePhotometry ? TotalFlux / Std.ReferenceFlux : 1.0;

    private static double MathFunctionsEquidistance(double[] angles) => Calculation.MathToolBox.GetEquidistance(angles);

    private double Value(int c, int g)
    {
        var values = _table[c];
        return g < values.Length ? values[g] : 0;
    }

    /// <summary>
    /// Completes the planes by the symmetry, sorts them and rebuilds table and fluxes, if the
    /// half planes, gamma angles, values or flux changed since the last build.
    /// </summary>
    private LightDistribution Build()
    {
        lock (_sync)
        {
            if (IsStale())
            {
                Rebuild();
            }
        }

        return this;
    }

    private bool IsStale()
    {
        if (_dirty || _builtPlanes.Length != Halfplanes.Count)
        {
            return true;
        }

        for (var i = 0; i < _builtPlanes.Length; i++)
        {
            if (!ReferenceEquals(_builtPlanes[i], Halfplanes[i]))
            {
                return true;
            }
        }

        return false;
    }

    private void Rebuild()
    {
        foreach (var plane in Halfplanes)
        {
            plane.Angle = plane.Angle.CheckAngleRangeForC();
        }

        ApplySymmetry();
        var planes = Halfplanes.GroupBy(h => Math.Round(h.Angle / AngleTolerance)).Select(group => group.First()).OrderBy(h => h.Angle).ToList();
        Halfplanes.Clear();
        Halfplanes.AddRange(planes);

        _builtPlanes = Halfplanes.ToArray();
        _cAngles = _builtPlanes.Select(p => p.Angle).ToArray();
        _table = _builtPlanes.Select(p => p.Values).ToArray();
        _dirty = false;
        _integratedFluxes = new IntegratedFluxes(
            IntegrateBox(Std.G0Degree, Std.G90Degree, Std.C0Degree, Std.C360Degree),
            IntegrateBox(Std.G90Degree, Std.G180Degree, Std.C0Degree, Std.C360Degree),
            EffectiveFactor, _ldcTypeThreshold);
    }

    /// <summary>
    /// Adds the planes a symmetry implies: C0-C180 mirrors C to 360-C, C90-C270 mirrors C to
    /// 180-C, both planes give 180-C, 180+C and 360-C. Rotational symmetry keeps one plane.
    /// </summary>
    private void ApplySymmetry()
    {
        Func<double, double[]> mirror = _symmetry switch
        {
            LdtSymmetry.Symmetry2 => c => new[] { Std.C360Degree - c },
            LdtSymmetry.Symmetry3 => c => new[] { Std.C180Degree - c },
            LdtSymmetry.Symmetry4 => c => new[] { Std.C180Degree - c, Std.C180Degree + c, Std.C360Degree - c },
            _ => null,
        };
        if (mirror == null)
        {
            return;
        }

        foreach (var plane in Halfplanes.ToList())
        {
            foreach (var angle in mirror(plane.Angle).Select(a => a.CheckAngleRangeForC()))
            {
                if (!Halfplanes.Any(h => Math.Abs(h.Angle - angle) < AngleTolerance || Math.Abs(h.Angle - angle) > Std.C360Degree - AngleTolerance))
                {
                    Halfplanes.Add(new Halfplane(angle, plane));
                }
            }
        }
    }

    /// <summary>The C range (degree) a plane stands for: half way to its neighbours.</summary>
    private (double Low, double High) CRange(int c)
    {
        var n = _cAngles.Length;
        if (n == 1)
        {
            return (_cAngles[0] - Std.C180Degree, _cAngles[0] + Std.C180Degree);
        }

        var previous = c == 0 ? _cAngles[n - 1] - Std.C360Degree : _cAngles[c - 1];
        var next = c == n - 1 ? _cAngles[0] + Std.C360Degree : _cAngles[c + 1];
        return ((previous + _cAngles[c]) / 2, (_cAngles[c] + next) / 2);
    }

    /// <summary>The gamma range (degree) an angle stands for: half way to its neighbours, the
    /// first and last angle bound the table.</summary>
    private (double Low, double High) GRange(int g)
    {
        var n = _gAngles.Length;
        var low = g == 0 ? _gAngles[0] : (_gAngles[g - 1] + _gAngles[g]) / 2;
        var high = g == n - 1 ? _gAngles[n - 1] : (_gAngles[g] + _gAngles[g + 1]) / 2;
        return (low, high);
    }

    /// <summary>
    /// Zonal integration of the stored values (cd/klm) over gamma and C: each value counts with
    /// the solid angle of its cell, Δc · (cos γlow - cos γhigh).
    /// </summary>
    private double IntegrateBox(double gStart, double gEnd, double cStart, double cEnd)
    {
        var flux = 0.0;
        for (var c = 0; c < _cAngles.Length; c++)
        {
            var (cLow, cHigh) = CRange(c);
            var cOverlap = 0.0;
            foreach (var shift in new[] { -Std.C360Degree, 0, Std.C360Degree })
            {
                cOverlap += Math.Max(0, Math.Min(cHigh + shift, cEnd) - Math.Max(cLow + shift, cStart));
            }

            if (cOverlap <= 0)
            {
                continue;
            }

            for (var g = 0; g < _gAngles.Length; g++)
            {
                var (gLow, gHigh) = GRange(g);
                var low = Math.Max(gLow, gStart);
                var high = Math.Min(gHigh, gEnd);
                if (high > low)
                {
                    flux += Value(c, g) * cOverlap.ToRadian() * (Math.Cos(low.ToRadian()) - Math.Cos(high.ToRadian()));
                }
            }
        }

        return flux;
    }

    /// <summary>Linear in gamma along plane c; 0 outside the measured gamma range.</summary>
    private double ValueAtGamma(int c, double g)
    {
        var n = _gAngles.Length;
        if (n == 0 || g < _gAngles[0] - AngleTolerance || g > _gAngles[n - 1] + AngleTolerance)
        {
            return 0;
        }

        var index = Array.BinarySearch(_gAngles, g);
        if (index >= 0)
        {
            return Value(c, index);
        }

        index = ~index;
        if (index <= 0)
        {
            return Value(c, 0);
        }

        if (index >= n)
        {
            return Value(c, n - 1);
        }

        var t = (g - _gAngles[index - 1]) / (_gAngles[index] - _gAngles[index - 1]);
        return Value(c, index - 1) * (1 - t) + Value(c, index) * t;
    }

    private double GetLinear(double cInDegree, double gInDegree)
    {
        var n = _cAngles.Length;
        if (n == 0)
        {
            return 0;
        }

        if (n == 1)
        {
            return ValueAtGamma(0, gInDegree);
        }

        var c = cInDegree.CheckAngleRangeForC();
        var found = Array.BinarySearch(_cAngles, c);
        var upper = found >= 0 ? found + 1 : ~found;
        if (upper >= n)
        {
            upper = 0;
        }

        int lowerIndex, upperIndex;
        double lowerAngle, upperAngle;
        if (upper <= 0)
        {
            // Between the last plane and the first one plus 360°.
            lowerIndex = n - 1;
            upperIndex = 0;
            lowerAngle = _cAngles[n - 1];
            upperAngle = _cAngles[0] + Std.C360Degree;
            if (c < _cAngles[0])
            {
                c += Std.C360Degree;
            }
        }
        else
        {
            lowerIndex = upper - 1;
            upperIndex = upper;
            lowerAngle = _cAngles[lowerIndex];
            upperAngle = _cAngles[upperIndex];
        }

        var t = (c - lowerAngle) / (upperAngle - lowerAngle);
        return ValueAtGamma(lowerIndex, gInDegree) * (1 - t) + ValueAtGamma(upperIndex, gInDegree) * t;
    }

    private double GetNearest(double cInDegree, double gInDegree)
    {
        if (_cAngles.Length == 0 || _gAngles.Length == 0)
        {
            return 0;
        }

        var c = cInDegree.CheckAngleRangeForC();
        var plane = Enumerable.Range(0, _cAngles.Length)
            .OrderBy(i => Math.Min(Math.Abs(_cAngles[i] - c), Std.C360Degree - Math.Abs(_cAngles[i] - c))).First();
        var gamma = Enumerable.Range(0, _gAngles.Length).OrderBy(i => Math.Abs(_gAngles[i] - gInDegree)).First();
        return Value(plane, gamma);
    }

    private double GetAverage(double gInDegree) =>
        _cAngles.Length == 0 ? 0 : Enumerable.Range(0, _cAngles.Length).Average(c => ValueAtGamma(c, gInDegree));

    /// <summary>
    /// The profile through the planes C and C+180 (signed angle from the nadir, or from the
    /// zenith for the indirect part); from its maximum outwards to where the intensity falls
    /// below the share of the maximum, interpolated.
    /// </summary>
    private bool TryGetAngleAtShareOfMaximum(double cInDegree, double share, LdcType ldcType, out double angle)
    {
        Build();
        angle = 0;
        if (_cAngles.Length == 0 || _gAngles.Length == 0)
        {
            return false;
        }

        var indirect = ldcType == LdcType.Indirect;
        var profile = new List<(double S, double I)>();
        foreach (var g in _gAngles)
        {
            var s = indirect ? Std.G180Degree - g : g;
            profile.Add((s, GetLinear(cInDegree, g)));
            if (s > AngleTolerance)
            {
                profile.Add((-s, GetLinear(cInDegree + Std.C180Degree, g)));
            }
        }

        profile = profile.Where(p => ldcType is LdcType.Direct or LdcType.Indirect ? Math.Abs(p.S) <= Std.G90Degree + AngleTolerance : true)
            .OrderBy(p => p.S).ToList();
        if (profile.Count == 0)
        {
            return false;
        }

        var top = profile.Select((p, i) => (p.I, i)).OrderByDescending(p => p.I).First();
        if (top.I <= 0)
        {
            return false;
        }

        var limit = share * top.I;
        var found = true;
        double Crossing(int from, int step)
        {
            for (var i = from + step; i >= 0 && i < profile.Count; i += step)
            {
                if (profile[i].I < limit)
                {
                    var a = profile[i - step];
                    var b = profile[i];
                    return a.S + (b.S - a.S) * (a.I - limit) / (a.I - b.I);
                }
            }

            found = false;
            return profile[step > 0 ? profile.Count - 1 : 0].S;
        }

        angle = Crossing(top.i, 1) - Crossing(top.i, -1);
        return found;
    }

    #endregion
}

using System;
using System.Collections.Generic;
using System.Linq;
using Landeno.PhotometrySuite.Analytics.Abstractions;
using Landeno.PhotometrySuite.Core.Infrastructure;
using Landeno.PhotometrySuite.Core.Interfaces;
using Landeno.PhotometrySuite.Core.MathFunctions;

namespace Landeno.PhotometrySuite.Analytics.EU;

/// <summary>
///     Provides methods for calculating the EU energy efficiency classification.
/// </summary>
public class EnergyEfficencyMethod : IEnergyEfficiencyMethod
{
    private readonly ILightDistribution _ld;
    private readonly ILightDistributionCalculator _ldCalc;
    private int _progress;
    private int _stepConeCount;

    /// <summary>
    ///     Initializes a new instance of the <see cref="EnergyEfficencyMethod" /> class.
    /// </summary>
    /// <param name="data">The photometric data of a EU compliant luminaire.</param>
    public EnergyEfficencyMethod(IPhotometryData data)
    {
        if (data is null)
        {
            throw new ArgumentNullException(nameof(data));
        }

        // First() throws if there is no LEO. The cast throws if the distribution lacks the
        // calculator interface.
        _ld = data.ReadModel.Leos.First().Photometry.LightDistribution;
        _ldCalc = (ILightDistributionCalculator) _ld;
    }

    /// <summary>
    ///     Gets or sets the to be calculated cone count.
    /// </summary>
    public int ConeCount
    {
        get => _stepConeCount;
        set
        {
            _stepConeCount = value;
            // Every assignment raises StepCountChanged, even when the value is unchanged.
            StepCountChanged.InvokeImpl(this, _stepConeCount);
        }
    }

    /// <summary>
    ///     Gets or sets the progress.
    /// </summary>
    public int Progress
    {
        get => _progress;
        set
        {
            _progress = value;
            // Raised once per cone in GetPhiForCones, so handlers run on the calculating thread.
            ProgressChanged.InvokeImpl(this, _progress);
        }
    }

    /// <summary>
    ///     Gets the type of the lamp.
    /// </summary>
    public LampType LampType { get; private set; }

    /// <summary>
    ///     Gets the reference power.
    /// </summary>
    public double Pref { get; private set; }

    /// <summary>
    ///     Gets the Phi use.
    /// </summary>
    public double PhiUse { get; private set; }

    /// <summary>
    ///     Gets the lamp model used to calculate the energy efficiency.
    /// </summary>
    public LampModel LampModel { get; private set; }

    /// <summary>
    ///     Gets the effective power.
    /// </summary>
    public double EffectivePower { get; private set; }

    /// <summary>
    ///     Gets the energy consumption.
    /// </summary>
    public double EnergyConsumption { get; private set; }

    /// <summary>
    ///     Gets the energy efficiency index.
    /// </summary>
    public double EnergyEfficiencyIndex { get; private set; }

    /// <summary>
    ///     Gets the energy efficiency class.
    /// </summary>
    public string EnergyEfficiencyClass { get; private set; }

    /// <summary>
    ///     Gets the direction of the cone with the highest flux.
    /// </summary>
    public SpherePoint3D ConeDirection { get; private set; }

    /// <summary>
    ///     Occurs when the  <see cref="ConeCount" /> has changed.
    /// </summary>
    public event EventHandler<ValueEventArgs<int>>? StepCountChanged;

    /// <summary>
    ///     Occurs when the <see cref="Progress" /> has changed.
    /// </summary>
    public event EventHandler<ValueEventArgs<int>>? ProgressChanged;

    /// <summary>
    ///     Calculates the energy efficiency class, LampModel and PhiUSe to determine the <see cref="EnergyEfficiencyClass" />.
    /// </summary>
    /// <param name="lampType">Type of the lamp.</param>
    /// <param name="effectivePower">The effective power.</param>
    /// <param name="isIncandescentLamp">if set to <c>true</c>  the calculation will be for an incandescent lamp.</param>
    /// <param name="useForAccentLighting">if set to <c>true</c> the calculation will be for accent lighting.</param>
    /// <exception cref="ArgumentOutOfRangeException">effectivePower</exception>
    public void GetEnergyEfficiencyClass(LampType lampType, double effectivePower, bool isIncandescentLamp,
        bool useForAccentLighting)
    {
        if (effectivePower <= 0)
        {
            throw new ArgumentOutOfRangeException(nameof(effectivePower));
        }

        LampType = lampType;
        EffectivePower = effectivePower;
        // Evaluates one 60° cone per measured (C, G) point. The direction with the largest flux
        // drives the rest of the method.
        var fluxForCones = GetPhiForCones(60);
        var maxFlux = fluxForCones.Values.Max();
        var cone = fluxForCones.FirstOrDefault(r => r.Value.Equals(maxFlux));
        // Incandescent lamps, or a best 60° cone holding less than 80 % of the normalized total,
        // use that cone's flux directly as the CosinusPhi model.
        if (isIncandescentLamp || cone.Value < _ldCalc.IntegratedFluxes.NormalizedSum * 0.8)
        {
            PhiUse = cone.Value;
            ConeDirection = cone.Key;
            LampModel = LampModel.CosinusPhi;
        }
        else if (_ld.LdtSymmetry == Core.Enums.LdtSymmetry.PlaneC0_C180 ||
                 _ld.LdtSymmetry == Core.Enums.LdtSymmetry.AboutCPlane)
        {
            _ldCalc.TryGetBeamAngleForCPlane(0, out var bmC0);
            _ldCalc.TryGetBeamAngleForCPlane(90, out var bmC90);
            // A beam angle of 90° or more in C0 or C90 counts as wide. Unless it is for accent
            // lighting, it keeps the 60° cone flux under the Exceptions model.
            if (bmC0 >= 90 || bmC90 >= 90)
            {
                if (useForAccentLighting)
                {
                    GetPhiUseForCone(cone);
                }
                else
                {
                    PhiUse = cone.Value;
                    ConeDirection = cone.Key;
                    LampModel = LampModel.Exceptions;
                }
            }
            else
            {
                GetPhiUseForCone(cone);
            }
        }
        else
        {
            GetPhiUseForCone(cone);
        }

        // PhiUse and LampModel must be set before this. The cone fluxes are per 1000 lm of the
        // table's flux, as NormalizedSum; the index takes lm, and RateIndex picks its scale by
        // LampModel.
        PhiUse *= _ld.TotalFlux / Std.ReferenceFlux;
        GetEnergyEfficiencyIndex(lampType, effectivePower, PhiUse);
        RateIndex();
    }

    private void RateIndex()
    {
        // ConeWithHighestFlux has its own, looser band limits. CosinusPhi and Exceptions share the
        // second scale.
        if (LampModel == LampModel.ConeWithHighestFlux)
        {
            // Bands are tested from best to worst with inclusive upper bounds, so an index of
            // exactly 0.13 is still A++.
            if (EnergyEfficiencyIndex <= 0.13)
            {
                EnergyEfficiencyClass = "A++";
                return;
            }

            if (EnergyEfficiencyIndex is > 0.13 and <= 0.18)
            {
                EnergyEfficiencyClass = "A+";
                return;
            }

            if (EnergyEfficiencyIndex is > 0.18 and <= 0.4)
            {
                EnergyEfficiencyClass = "A";
                return;
            }

            if (EnergyEfficiencyIndex is > 0.4 and <= 0.95)
            {
                EnergyEfficiencyClass = "B";
                return;
            }

            if (EnergyEfficiencyIndex is > 0.95 and <= 1.2)
            {
                EnergyEfficiencyClass = "C";
                return;
            }

            if (EnergyEfficiencyIndex is > 1.2 and <= 1.75)
            {
                EnergyEfficiencyClass = "D";
                return;
            }

            if (EnergyEfficiencyIndex > 1.75)
            {
                EnergyEfficiencyClass = "E";
            }
        }
        else
        {
            if (EnergyEfficiencyIndex <= 0.11)
            {
                EnergyEfficiencyClass = "A++";
                return;
            }

            if (EnergyEfficiencyIndex is > 0.11 and <= 0.17)
            {
                EnergyEfficiencyClass = "A+";
                return;
            }

            if (EnergyEfficiencyIndex is > 0.17 and <= 0.24)
            {
                EnergyEfficiencyClass = "A";
                return;
            }

            if (EnergyEfficiencyIndex is > 0.24 and <= 0.6)
            {
                EnergyEfficiencyClass = "B";
                return;
            }

            if (EnergyEfficiencyIndex is > 0.6 and <= 0.8)
            {
                EnergyEfficiencyClass = "C";
                return;
            }

            if (EnergyEfficiencyIndex is > 0.8 and <= 0.95)
            {
                EnergyEfficiencyClass = "D";
                return;
            }

            if (EnergyEfficiencyIndex > 0.95)
            {
                EnergyEfficiencyClass = "E";
            }
        }
    }

    private void GetEnergyEfficiencyIndex(LampType lampType, double effectivePower, double phiUse)
    {
        if (effectivePower <= 0)
        {
            throw new ArgumentOutOfRangeException(nameof(effectivePower));
        }

        // The two branches meet at 1300: 0.88·√1300 + 0.049·1300 ≈ 95.43, and 0.07341·1300 ≈
        // 95.43, so Pref is continuous.
        if (phiUse >= 1300)
        {
            //straight line from 0.88√Φuse+0.049·Φuse to 0.07341·Φuse
            Pref = 0.07341 * phiUse;
        }
        else
        {
            Pref = 0.88 * Math.Sqrt(phiUse) + 0.049 * phiUse;
        }

        // A lamp type not listed here leaves EnergyConsumption at its previous value.
        switch (lampType)
        {
            case LampType.GasDischarge:
                EnergyConsumption = effectivePower * 1.06;
                break;
            case LampType.HalogenLampLowVoltage:
            case LampType.HalogenLampMainVoltage:
                EnergyConsumption = effectivePower * 1.10;
                break;
            case LampType.LedModule:
                // The factor depends on PhiUse. Example: PhiUse 100 gives (2.4 + 1.03) / (1.5 +
                // 0.97) ≈ 1.39.
                EnergyConsumption = effectivePower * ((0.24 * Math.Sqrt(phiUse) + 0.0103 * phiUse) /
                                                      (0.15 * Math.Sqrt(phiUse) + 0.0097 * phiUse));
                break;
            case LampType.ClapsedElectronicTransformer:
                EnergyConsumption = effectivePower * 1.10;
                break;
            case LampType.InductiveTransformer:
                EnergyConsumption = effectivePower * 1.15;
                break;
            case LampType.Other:
                EnergyConsumption = effectivePower * 1.00;
                break;
        }

        // A PhiUse of 0 makes Pref 0, so the index is infinite and rates E. For LedModule the
        // factor is 0/0, so the index is NaN and no band matches.
        EnergyEfficiencyIndex = EnergyConsumption / Pref;
    }

    private void GetPhiUseForCone(KeyValuePair<SpherePoint3D, double> maxDirection)
    {
        // Rebuilds the direction with radius 1 so the cone axis is a unit vector.
        var direction = new SpherePoint3D(maxDirection.Key.PhiInDegree, maxDirection.Key.ThetaInDegree, 1);
        // Integrates a 45° cone around the direction found with the 60° search.
        var useCone = new Cone3D(direction, 45);
        var flux = _ldCalc.GetFluxZone(useCone);
        PhiUse = flux;
        ConeDirection = maxDirection.Key;
        LampModel = LampModel.ConeWithHighestFlux;
    }

    private IDictionary<SpherePoint3D, double> GetPhiForCones(double coneAngle)
    {
        var g = _ld.GAngles;
        var c = _ld.CAngles;
        var values = new Dictionary<SpherePoint3D, double>();
        Progress = 0;
        // Set before the loop so listeners know the total. After the last cone, Progress equals
        // ConeCount.
        ConeCount = g.Length * c.Length;
        foreach (var gV in g)
        {
            foreach (var cV in c)
            {
                var cone = new Cone3D(new SpherePoint3D(cV, gV, 1), coneAngle);
                var partialFlux = _ldCalc.GetFluxZone(cone);
                // Dictionary.Add throws if two grid points produce equal direction keys.
                values.Add(cone.Direction, partialFlux);
                Progress++;
            }
        }

        return values;
    }
}

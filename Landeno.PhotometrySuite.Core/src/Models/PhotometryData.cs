using System.Collections.Generic;
using System.Linq;
using Landeno.PhotometrySuite.Core.Enums;
using Landeno.PhotometrySuite.Core.Interfaces;
using Landeno.PhotometrySuite.Core.MathFunctions;
using Landeno.PhotometrySuite.Core.Public;
using Landeno.PhotometrySuite.ErrorHandling.Public;

namespace Landeno.PhotometrySuite.Core.Models;

/// <summary>
/// A photometry data set: one luminaire with one light emitting object and one equipment to
/// start with; the distribution of the first light emitting object answers the calculations.
/// </summary>
public class PhotometryData : IPhotometryData, IEulumdat
{
    private readonly Luminaire _luminaire;

    public PhotometryData(LorReturnMode lorReturnMode)
    {
        LorReturnMode = lorReturnMode;
        MsgHandler = new MessageHandler();
        _luminaire = new Luminaire();
    }

    /// <summary>
    /// A copy of <paramref name="source"/> with copies of its distributions.
    /// </summary>
    public PhotometryData(IPhotometryData source)
    {
        LorReturnMode = source.LorReturnMode;
        MsgHandler = source.MsgHandler;
        _luminaire = source.ChangeModel is Luminaire luminaire ? new Luminaire(luminaire) : new Luminaire();
    }

    public LorReturnMode LorReturnMode { get; }

    public ILuminaire ReadModel => _luminaire;

    public ILuminaireMutable ChangeModel => _luminaire;

    public IMessageHandler MsgHandler { get; }

    public Cie15SpectralCalculations Cie15SpectralCalculations { get; } = new();

    public ILightDistributionCalculator Calculations => (ILightDistributionCalculator)Distribution;

    public IChangeableLightDistribution ChangeLightDistribution => (IChangeableLightDistribution)Distribution;

    public bool IsAbsolutePhotometry => Distribution.IsAbsolutePhotometry;

    public double[] CAngles => Distribution.CAngles;

    public double[] GAngles => Distribution.GAngles;

    public double[] Intensities => Distribution.IValues;

    public LdtSymmetry Symmetry => Distribution.LdtSymmetry;

    public IReadOnlyList<IEquipment> Equipments => ((ILuminaire)_luminaire).Equipments;

    public string ArticleNumber => _luminaire.ProductNumber;

    public double LuminaireLength => _luminaire.Length;

    public double LuminaireWidth => _luminaire.Width;

    public double LeoLength => _luminaire.Leos.First().Length;

    public double LeoWidth => _luminaire.Leos.First().Width;

    public double DownwardFluxFraction => _luminaire.DownwardFluxFraction;

    /// <summary>
    /// The stored ratio; while none is stored, the mode decides: computed from the distribution,
    /// 1 for relative data without one, or 0.
    /// </summary>
    public double LightOutputRatio
    {
        get
        {
            if (_luminaire.LightOutputRatio > 0)
            {
                return _luminaire.LightOutputRatio;
            }

            return LorReturnMode switch
            {
                LorReturnMode.Relative => 1.0,
                LorReturnMode.NullWhenUnknown => 0.0,
                _ => Calculations.GetLightOutputRatio(),
            };
        }
    }

    public double Eta => LightOutputRatio * 100;

    /// <summary>
    /// The table then holds cd/klm of the luminaire flux (lamp flux × light output ratio), which
    /// becomes the flux of the distribution and of the equipment (count -1); the ratio becomes 1.
    /// </summary>
    public void ConvertFromRelativeToAbsolute()
    {
        if (IsAbsolutePhotometry || Distribution is not LightDistribution ld)
        {
            return;
        }

        var normalizedSum = ld.IntegratedFluxes.NormalizedSum;
        if (normalizedSum <= 0)
        {
            return;
        }

        var luminaireFlux = ld.TotalFlux * normalizedSum / Std.ReferenceFlux;
        ld.MultiplyITableWithFactor(Std.ReferenceFlux / normalizedSum);
        ld.SetNewTotalFlux(luminaireFlux);
        ld.IsAbsolutePhotometry = true;
        _luminaire.Equipments[0].Count = -1;
        _luminaire.Equipments[0].LuminousFlux = luminaireFlux;
        _luminaire.LightOutputRatio = ld.GetLightOutputRatio();
        _luminaire.DownwardFluxFraction = ld.IntegratedFluxes.GetDownwardPercentage();
    }

    /// <summary>The distribution of the first light emitting object; an empty one until a reader
    /// sets it.</summary>
    private ILightDistribution Distribution
    {
        get
        {
            var photometry = _luminaire.Leos.First().Photometry;
            return photometry.LightDistribution ??= new LightDistribution(MsgHandler, _luminaire.Equipments.First().LuminousFlux,
                _luminaire.Equipments.First().Count < 0, Std.PercentageTreshold);
        }
    }
}

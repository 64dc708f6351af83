using System;
using System.Collections.Generic;
using Landeno.PhotometrySuite.Core.Interfaces;
using Landeno.PhotometrySuite.Core.MathFunctions;

namespace Landeno.PhotometrySuite.Analytics.Abstractions;

public interface ICieMethod
{
	bool TryGetCIEClass(IPhotometryData data, out string classification);

	double[] GetCIENormalizedLuminousFluxes(IPhotometryData data);

	double[] GetCIELuminousFluxesForUTE(IPhotometryData data);

	CieFluxes GetCieFluxes(IPhotometryData data, bool asRelativeValues = false);

	CieFluxes GetCieFluxes(ILightDistribution ld, bool asRelativeValues = false);

	FluxCode GetFluxCode(IPhotometryData data, double flux = 0);

	LuminaireClass GetCIELuminaireClass(IPhotometryData data);
}

public interface ICibseMethod
{
	bool TryGetBZClass(IPhotometryData data, out string classification);
}

public interface IDinMethod
{
	bool TryGetDINClass(IPhotometryData data, out string classification);
}

public interface ICenCodeMethod
{
	bool TryGetCode(IPhotometryData data, out string code);
}

public interface INemaMethod
{
	bool TryGetOutdoorNEMAClassification(IPhotometryData data, out OutdoorLuminaireClassificationNEMA classification);
}

public interface IRoadwayLateralMethod
{
	bool GetLrlClassification(IPhotometryData data, out Longitudinal longitudinal);

	bool GetTrlClassification(IPhotometryData data, out Transverse transverse);
}

public interface IBugRatingMethod
{
	bool TryGetTable(IPhotometryData data, out IBUGRatingTableResult tableResult);
}

public interface IBUGRatingTableResult
{
	string BUGRating { get; }

	CutoffType CutoffType { get; }

	Transverse Transverse { get; }

	Longitudinal Longitudinal { get; }

	IList<SolidAngleResult> SolidAngleResults { get; }
}

/// <summary>
/// Flux of one solid angle of the IES TM-15 classification and its share of the total.
/// </summary>
public readonly struct SolidAngleResult(SolidAngleType solidAngleType, double luminousFlux, double ratio)
{
	public SolidAngleType SolidAngleType { get; } = solidAngleType;

	public double LuminousFlux { get; } = luminousFlux;

	public double Ratio { get; } = ratio;
}

public enum CutoffType
{
	Full,
	Good,
	Semi,
	Simple,
	NotDefined
}

/// <summary>
/// IES longitudinal classification of a roadway luminaire; types V and VS mark distributions without a
/// preferred direction.
/// </summary>
public enum Longitudinal
{
	Undefined = 0,
	NotDefined = Undefined,
	V = 1,
	VS = 2,
	Short = 3,
	Medium = 4,
	Long = 5,
	VeryLong = 6,
	Vlc = 7,
	Vrc = 8,
}

/// <summary>
/// IES lateral (transverse) type I to V of a roadway luminaire.
/// </summary>
public enum Transverse
{
	Undefined = 0,
	NotDefined = Undefined,
	I = 1,
	II = 2,
	III = 3,
	IV = 4,
	V = 5,
}

public interface IEnergyEfficiencyMethod
{
	int ConeCount { get; set; }

	int Progress { get; set; }

	LampType LampType { get; }

	double Pref { get; }

	double PhiUse { get; }

	LampModel LampModel { get; }

	double EffectivePower { get; }

	double EnergyConsumption { get; }

	double EnergyEfficiencyIndex { get; }

	string EnergyEfficiencyClass { get; }

	SpherePoint3D ConeDirection { get; }

	event EventHandler<Core.Infrastructure.ValueEventArgs<int>> StepCountChanged;

	event EventHandler<Core.Infrastructure.ValueEventArgs<int>> ProgressChanged;

	void GetEnergyEfficiencyClass(LampType lampType, double effectivePower, bool isIncandescentLamp, bool useForAccentLighting);
}

/// <summary>
/// Lamp types of the EU energy label, each with its own factor from the effective to the consumed power.
/// </summary>
public enum LampType
{
	GasDischarge,
	HalogenLampLowVoltage,
	HalogenLampMainVoltage,
	LedModule,
	ClapsedElectronicTransformer,
	InductiveTransformer,
	Other
}

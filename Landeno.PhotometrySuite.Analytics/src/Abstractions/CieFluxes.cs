using Landeno.PhotometrySuite.Core.MathFunctions;

namespace Landeno.PhotometrySuite.Analytics.Abstractions;

/// <summary>
/// Cumulative zonal fluxes of CIE 52: Fc1 in 0°-41.4°, Fc2 in 0°-60°, Fc3 in 0°-75.5°, Fc4 in 0°-90°
/// (downward) and Fc in 0°-180° (total), in lm (lm/klm for relative photometry).
/// </summary>
public class CieFluxes
{
	public double Fc { get; set; }

	public double Fc1 { get; set; }

	public double Fc2 { get; set; }

	public double Fc3 { get; set; }

	public double Fc4 { get; set; }

	/// <summary>
	/// The flux code: Fc1..Fc3 as shares of the downward flux, Fc4 as share of the luminaire flux,
	/// Fc as share of <paramref name="flux"/> (the lamp flux; for relative photometry the fluxes
	/// are per klm, so the reference flux is used).
	/// </summary>
	public FluxCode GetFluxCode(double flux, bool isAbsolute)
	{
		var reference = isAbsolute ? flux : Std.ReferenceFlux;
		return new FluxCode
		{
			Fc = reference.IsZero() ? 0 : Fc / reference,
			Fc1 = Fc4.IsZero() ? 0 : Fc1 / Fc4,
			Fc2 = Fc4.IsZero() ? 0 : Fc2 / Fc4,
			Fc3 = Fc4.IsZero() ? 0 : Fc3 / Fc4,
			Fc4 = Fc.IsZero() ? 0 : Fc4 / Fc,
		};
	}

	/// <summary>
	/// The zonal fluxes (lm) of a luminaire of flux code <paramref name="fluxCode"/> with lamp flux
	/// <paramref name="flux"/>, reduced by the maintenance factor <paramref name="mf"/>.
	/// </summary>
	public static CieFluxes GetFromFluxCode(FluxCode fluxCode, double flux, double mf = 1)
	{
		var fc = fluxCode.Fc * flux * mf;
		var fc4 = fluxCode.Fc4 * fc;
		return new CieFluxes
		{
			Fc = fc,
			Fc1 = fluxCode.Fc1 * fc4,
			Fc2 = fluxCode.Fc2 * fc4,
			Fc3 = fluxCode.Fc3 * fc4,
			Fc4 = fc4,
		};
	}
}

/// <summary>
/// The CIE flux code as fractions: Fc1..Fc3 of the downward flux, Fc4 (downward) of the luminaire
/// flux, Fc (luminaire) of the lamp flux.
/// </summary>
public class FluxCode
{
	public double Fc { get; set; }

	public double Fc1 { get; set; }

	public double Fc2 { get; set; }

	public double Fc3 { get; set; }

	public double Fc4 { get; set; }
}

/// <summary>
/// A luminaire given by its flux code instead of a light distribution.
/// </summary>
public class FluxCodeLeo
{
	/// <summary>Lamp flux (lm).</summary>
	public double Flux { get; set; }

	public FluxCode FluxCode { get; set; }

	/// <summary>Height of the luminaire body (m); the light centre lies this far, or half of it
	/// for luminaires with upward light, below the suspension.</summary>
	public double Height { get; set; }
}

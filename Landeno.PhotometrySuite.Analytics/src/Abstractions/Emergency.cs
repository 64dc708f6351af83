using System.Collections.Generic;
using Landeno.PhotometrySuite.Core.Interfaces;

namespace Landeno.PhotometrySuite.Analytics.Abstractions;

/// <summary>
/// Spacing table after DIN EN 1838 (V2).
/// </summary>
public interface IEmergencySpacingTableMethodV2
{
	EmergencyDistances[] CalculateEmergencyDistancesDinEn1838_2019(IPhotometryData photometryData, double[] lightPointHeights,
		double eminCenterLine, double eminHalfWidth, double maxDiversity, double escapeRouteWidth);

	EmergencyDistances[] CalculateAntiPanicDistancesDinEn1838(IPhotometryData photometryData, double[] lightPointHeights,
		double eMin, double maxDiversity);

	EmergencyDistances[] CalculateAntiPanicDistancesDinEn1838Parallel(IPhotometryData photometryData, double[] lightPointHeights,
		double eminCoreArea, double maxDiversity);

	EmergencyDistances[] CalculateEmergencyDistancesDinEn1838_2025(IPhotometryData photometryData, double[] lightPointHeights,
		double eMin, double maxDiversity, double escapeRouteWidth);
}

/// <summary>
/// The older spacing table method.
/// </summary>
public interface IEmergencySpacingTableMethod
{
	SpacingTableInputParams InputParams { get; }

	void AddPhotometryData(IPhotometryData photometryData);

	void AddPhotometryData(IList<IPhotometryData> photometryDataList);

	SpacingTableEntry CalculateEntry(double lightPointHeight);

	SpacingEscapeRoute CalculateDistance(double lightPointHeight, double cAngleInDeg);

	SpacingAntiPanic CalculateAntiPanicDistances(double lightPointHeight, double cAngleInDeg);

	SpacingAntiPanic CalculateAntiPanicDistancesAlternativeLuminaireLuminaireDistances(double lightPointHeight);
}

/// <summary>
/// Largest distances (m) for one mounting height: between luminaires along the route (axial) and
/// across it (transverse), and from a luminaire to the border.
/// </summary>
public readonly struct EmergencyDistances(double lightPointHeight, double distanceAxialAxial, double distanceBorderAxial,
	double distanceBorderTransverse, double distanceTransverseTransverse)
{
	public double LightPointHeight { get; } = lightPointHeight;

	public double DistanceAxialAxial { get; } = distanceAxialAxial;

	public double DistanceBorderAxial { get; } = distanceBorderAxial;

	public double DistanceBorderTransverse { get; } = distanceBorderTransverse;

	public double DistanceTransverseTransverse { get; } = distanceTransverseTransverse;
}

/// <summary>
/// Limits of an escape route: minimum illuminance (lx) on the centre line and on the central half,
/// route width (m) and highest ratio of maximum to minimum illuminance.
/// </summary>
public class SpacingTableInputParams
{
	public double EMinCenterLine { get; set; }

	public double EMinHalfWidth { get; set; }

	public double EscapeRouteWidth { get; set; }

	public double MaxDiversity { get; set; }
}

public class SpacingTableEntry
{
	public double DistanceAxialAxial { get; set; }

	public double DistanceAxialWall { get; set; }

	public double DistanceTransverseAxial { get; set; }

	public double DistanceTransverseTransverse { get; set; }

	public double DistanceWallTransverse { get; set; }
}

public class SpacingEscapeRoute
{
	public double DistanceLuminaireToLuminaire { get; set; }

	public double DistanceWallToLuminaire { get; set; }
}

public class SpacingAntiPanic
{
	public double DistanceAxialAxial { get; set; }

	public double DistanceTransverseTransverse { get; set; }

	public double DistanceBorderAxial { get; set; }

	public double DistanceBorderTransverse { get; set; }
}

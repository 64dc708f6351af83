using System.Collections.Generic;
using FluentResults;
using Landeno.PhotometrySuite.Core.Calculation;
using Landeno.PhotometrySuite.Core.Interfaces;
using Landeno.PhotometrySuite.Core.MathFunctions;

namespace Landeno.PhotometrySuite.Analytics.Abstractions;

/// <summary>
/// Luminaires laid out in a room (lengths in m).
/// </summary>
public interface IArrangement
{
	List<ProductPosition> LuminairePositions { get; set; }

	double LuminaireLength { get; }

	double LuminaireWidth { get; }

	double LuminaireHeight { get; }

	double LuminaireArea { get; }

	double Suspension { get; }

	Point3D Origin { get; }

	int LuminaireCount { get; }

	int MaxLuminaireCount { get; }

	void SetLeoHeight(double height);

	Result<double> GetLeoHeight(double roomHeight, IList<IPhotometryData> lds);

	Result<double> GetLeoHeight(double roomHeight, IList<FluxCodeLeo> fcLeos);

	void Move(Point3D roomOrigin);

	/// <summary>Lays out about <paramref name="countOfLuminaires"/> luminaires and returns the count laid out.</summary>
	int CalculatePositions(int countOfLuminaires, bool isArrangementGiven);

	void MoveLuminairePositions(Vector3D transition);
}

/// <summary>
/// Luminaires in rows and columns over a rectangular field.
/// </summary>
public interface IFieldArrangement : IArrangement
{
	double ArrangementLength { get; }

	double ArrangementWidth { get; }

	double LuminaireRotationInDegree { get; }

	double ArrangementRotationInDegree { get; }

	int LuminaireCountInLength { get; }

	int LuminaireCountInWidth { get; }
}

public interface IFieldArrangementParams
{
	double Length { get; set; }

	double Width { get; set; }

	double LumLength { get; set; }

	double LumWidth { get; set; }

	double LumHeight { get; set; }

	double Suspension { get; set; }

	double FieldRotationInDegree { get; set; }

	double LumRotationInDegree { get; set; }

	Point3D Origin { get; set; }

	int MaxCountOfLuminaires { get; set; }
}

/// <summary>
/// Which border of the room an arrangement must keep clear of: along the length, along the width or both.
/// </summary>
public enum Border
{
	Start,
	End,
	Both,

	Xonly = Start,
	Yonly = End,
	XandY = Both,
}

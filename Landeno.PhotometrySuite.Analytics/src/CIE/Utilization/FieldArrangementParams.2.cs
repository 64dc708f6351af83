/*
 * Holds the mutable inputs for a field arrangement, with defaults a caller can overwrite before
 * passing it to FieldArrangement.Create.
 */
using Landeno.PhotometrySuite.Analytics.Public;
using Landeno.PhotometrySuite.Core.MathFunctions;

namespace Landeno.PhotometrySuite.Analytics.CIE.Utilization;

/// <summary>
/// Represents field arrangement parameter.
/// </summary>
internal class FieldArrangementParams : IFieldArrangementParams
{
  /// <summary>
  /// The defaults give a 5.6 by 3.6 field and a 0.1 cube luminaire with no suspension or rotation,
  /// the origin at a new Point3D and a cap of 50000 luminaires.
  /// </summary>
  public FieldArrangementParams()
  {
    Width = 3.6;
    Length = 5.6;
    LumLength = 0.1;
    LumWidth = 0.1;
    LumHeight = 0.1;
    Suspension = 0;
    FieldRotationInDegree = 0;
    LumRotationInDegree = 0;
    Origin = new Point3D();
    MaxCountOfLuminaires = 50000;
  }

  /// <summary>
  /// Takes length, width and origin from the room so the field matches the room outline; every
  /// other value keeps its default.
  /// </summary>
  public FieldArrangementParams(IRoomParams roomParams) : this()
  {
    Length = roomParams.Length;
    Width = roomParams.Width;
    Origin = roomParams.Origin;
  }

  /// <inheritdoc/>
  public double Length { get; set; }

  /// <inheritdoc/>
  public double Width { get; set; }

  /// <inheritdoc/>
  public double LumLength { get; set; }

  /// <inheritdoc/>
  public double LumWidth { get; set; }

  /// <inheritdoc/>
  public double LumHeight { get; set; }

  /// <inheritdoc/>
  public double Suspension { get; set; }

  /// <inheritdoc/>
  public double FieldRotationInDegree { get; set; }

  /// <inheritdoc/>
  public double LumRotationInDegree { get; set; }

  /// <inheritdoc/>
  public Point3D Origin { get; set; }

  public int MaxCountOfLuminaires { get; set; }
}

/*
 * Carries the inputs that Room.Create checks, and is mutable so callers can adjust the defaults
 * first.
 */
using Landeno.PhotometrySuite.Analytics.Public;
using Landeno.PhotometrySuite.Core.MathFunctions;

namespace Landeno.PhotometrySuite.Analytics.CIE.Utilization;

/// <summary>
/// Represents room parameter.
/// </summary>
class RoomParams : IRoomParams
{
  /// <summary>
  /// The defaults describe a 5.4 by 3.6 by 2.8 room with no border area and a workplane at 0.8.
  /// Reflectances are 0.7 for the ceiling, 0.5 for the walls and 0.2 for the floor, and effective
  /// floor reflectance is switched on; these values pass every check in Room.Create.
  /// </summary>
  public RoomParams()
  {
    Length = 5.4;
    Width = 3.6;
    Height = 2.8;

    BorderAreaLength = 0;
    BorderAreaWidth = 0;

    WorkplaneHeight = 0.8;

    RhoCeiling = 0.7;
    RhoWalls = 0.5;
    RhoFloor = 0.2;

    Origin = new Point3D();
    UseRhoEffectiveForFloor = true;
  }

  /// <inheritdoc/>
  public double Length { get; set; }

  /// <inheritdoc/>
  public double Width { get; set; }

  /// <inheritdoc/>
  public double Height { get; set; }

  /// <inheritdoc/>
  public double BorderAreaLength { get; set; }

  /// <inheritdoc/>
  public double BorderAreaWidth { get; set; }

  /// <inheritdoc/>
  public double WorkplaneHeight { get; set; }

  /// <inheritdoc/>
  public double RhoCeiling { get; set; }

  /// <inheritdoc/>
  public double RhoWalls { get; set; }

  /// <inheritdoc/>
  public double RhoFloor { get; set; }

  /// <inheritdoc/>
  public Point3D Origin { get; set; }

  /// <inheritdoc/>
  public bool UseRhoEffectiveForFloor { get; set; }
}

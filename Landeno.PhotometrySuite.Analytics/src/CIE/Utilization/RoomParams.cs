using Landeno.PhotometrySuite.Analytics.Abstractions;
using Landeno.PhotometrySuite.Core.MathFunctions;

namespace Landeno.PhotometrySuite.Analytics.CIE.Utilization;

/// <summary>
/// Contains parameters needed to create <see cref="Room"/> object.
/// </summary>
public class RoomParams : IRoomParams
{
    /// <summary>
    /// Defaults describe a 5.4 by 3.6 by 2.8 room with a 0.8 workplane and reflectances 0.7, 0.5
    /// and 0.2; they pass Room.Create.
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
        // Effective floor reflectance is on by default.
        UseRhoEffectiveForFloor = true;
    }

    public double Length { get; set; }

    public double Width { get; set; }

    public double Height { get; set; }

    public double BorderAreaLength { get; set; }

    public double BorderAreaWidth { get; set; }

    public double WorkplaneHeight { get; set; }

    public double RhoCeiling { get; set; }

    public double RhoWalls { get; set; }

    public double RhoFloor { get; set; }

    public Point3D Origin { get; set; }

    /// <summary>
    /// Gets or sets a value indicating whether to use effective reflectance from floor
    /// </summary>
    public bool UseRhoEffectiveForFloor { get; set; }
}

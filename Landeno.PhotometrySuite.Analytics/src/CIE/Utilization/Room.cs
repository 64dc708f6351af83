using Landeno.PhotometrySuite.Analytics.Abstractions;
using Landeno.PhotometrySuite.Core.Infrastructure;
using Landeno.PhotometrySuite.Core.MathFunctions;

using FluentResults;

using System;

namespace Landeno.PhotometrySuite.Analytics.CIE.Utilization;

/// <summary>
/// Class Room is used to create a room object for area lighting calculation.
/// </summary>
public class Room : IRoom
{
    #region Constructors

    private Room(IRoomParams p)
    {
        Origin = p.Origin;
        Length = p.Length;
        Width = p.Width;
        Height = p.Height;
        BorderAreaLength = p.BorderAreaLength;
        BorderAreaWidth = p.BorderAreaWidth;
        ReflectionWalls = p.RhoWalls;
        // The frieze takes the wall reflectance.
        ReflectionFrieze = p.RhoWalls;
        ReflectionCeiling = p.RhoCeiling;
        // Original and effective workplane reflectance both start at the floor value;
        // SetReflectionWorkplane later changes only the effective one.
        OriginalReflectionWorkplane = p.RhoFloor;
        ReflectionWorkplane = p.RhoFloor;
        UseRhoEffectiveForWorkplane = p.UseRhoEffectiveForFloor;
        WorkplaneHeight = p.WorkplaneHeight;
        if (WorkplaneHeight > Height || WorkplaneHeight.IsEqual(Height))
        {
            WorkplaneHeight = Height - 0.1;
        }
        // SetRoomLength and SetRoomWidth update Area as well.
        // SuspensionHeight and HeightBetweenWpAndSuspension stay zero until SetSuspensionHeight.
        Area = Length * Width;
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="Room"/> class.
    /// </summary>
    /// <param name="p">
    /// The room settings.
    /// </param>
    public Room(IRoom p)
    {
        // Copies every value, including derived heights and Area as they stand; handlers of
        // NeedToBeRecalculated on p are not carried over.
        Origin = new Point3D(p.Origin);
        Length = p.Length;
        Width = p.Width;
        Height = p.Height;          
        BorderAreaLength = p.BorderAreaLength;
        BorderAreaWidth = p.BorderAreaWidth;
        ReflectionWalls = p.ReflectionWalls;
        ReflectionFrieze = p.ReflectionFrieze;
        ReflectionCeiling = p.ReflectionCeiling;
        ReflectionWorkplane = p.ReflectionWorkplane;
        UseRhoEffectiveForWorkplane = p.UseRhoEffectiveForWorkplane;
        WorkplaneHeight = p.WorkplaneHeight;
        SuspensionHeight = p.SuspensionHeight;
        OriginalReflectionWorkplane = p.OriginalReflectionWorkplane;
        HeightBetweenWpAndSuspension = p.HeightBetweenWpAndSuspension;
        Area = p.Area;
        ExistingIlluminanceNew = p.ExistingIlluminanceNew;
        ExisitingIlluminanceMaintenance = p.ExisitingIlluminanceMaintenance;
    }

    public static double DefaultRoomIndex => 2.5;
    #endregion Constructors

    #region Public Properties

    public double LeoHeight { get; }

    /// <summary>
    /// Gets the length of the room.
    /// </summary>
    /// <value>
    /// The length of the room.
    /// </value>
    public double Length { get; private set; }

    /// <summary>
    /// Gets the width of the room.
    /// </summary>
    /// <value>
    /// The width of the room.
    /// </value>
    public double Width { get; private set; }

    /// <summary>
    /// Gets the height of the room.
    /// </summary>
    /// <value>
    /// The height of the room.
    /// </value>
    public double Height { get; private set; }

    /// <summary>
    /// Gets the border area length.
    /// </summary>
    /// <value>
    /// The border area length.
    /// </value>
    public double BorderAreaLength { get; private set; }

    /// <summary>
    /// Gets the border area width.
    /// </summary>
    /// <value>
    /// The border area width.
    /// </value>
    public double BorderAreaWidth { get; private set; }

    /// <summary>
    /// Gets the area.
    /// </summary>
    /// <value>
    /// The area.
    /// </value>
    public double Area { get; private set; }

    /// <summary>
    /// Gets the origin.
    /// </summary>
    /// <value>
    /// The origin.
    /// </value>
    public Point3D Origin { get; }

    /// <summary>
    /// Gets the height of the workplane.
    /// </summary>
    /// <value>
    /// The height of the workplane.
    /// </value>
    public double WorkplaneHeight { get; private set; }

    /// <summary>
    /// Gets the height of the suspension.
    /// </summary>
    /// <value>
    /// The height of the suspension.
    /// </value>
    public double SuspensionHeight { get; private set; }

    /// <summary>
    /// Gets the height between workplane and suspension.
    /// </summary>
    /// <value>
    /// The height between workplane and suspension.
    /// </value>
    public double HeightBetweenWpAndSuspension { get; private set; }

    /// <summary>
    /// Gets the reflection ceiling.
    /// </summary>
    /// <value>
    /// The reflection ceiling.
    /// </value>
    public double ReflectionCeiling { get; private set; }

    /// <summary>
    /// Gets the reflection walls.
    /// </summary>
    /// <value>
    /// The reflection walls.
    /// </value>
    public double ReflectionWalls { get; private set; }

    /// <summary>
    /// Gets the reflection frieze.
    /// </summary>
    /// <value>
    /// The reflection frieze.
    /// </value>
    public double ReflectionFrieze { get; private set; }

    /// <summary>
    /// Gets the original reflection workplane.
    /// </summary>
    /// <value>
    /// The original reflection workplane.
    /// </value>
    public double OriginalReflectionWorkplane { get; }

    /// <summary>
    /// Gets the effective reflection of the workplane.
    /// </summary>
    /// <value>
    /// The effective reflection workplane.
    /// </value>
    public double ReflectionWorkplane { get; private set; }

    /// <summary>
    /// Gets or sets a value indicating whether [use rho effective for floor].
    /// </summary>
    /// <value>
    /// <c>true</c> if [use rho effective for floor]; otherwise, <c>false</c>.
    /// </value>
    public bool UseRhoEffectiveForWorkplane { get; set; }

    /// <summary>
    /// Gets or sets the existing illuminance new light source.
    /// </summary>
    /// <value>
    /// The existing illuminance new light source.
    /// </value>
    public double ExistingIlluminanceNew { get; set; }

    /// <summary>
    /// Gets or sets the existing illuminance for the maintenance time.
    /// </summary>
    /// <value>
    /// The existing illuminance for maintenance.
    /// </value>
    public double ExisitingIlluminanceMaintenance { get; set; }

    #endregion Public Properties

    #region Public Methods

    public double GetSuspensionRatio()
    {
        // Share of the ceiling-to-workplane distance taken by the suspension. Height 2.8,
        // workplane 0.8 and SetSuspensionHeight(2.5) give 0.3 / (0.3 + 1.7) ≈ 0.15.
        return SuspensionHeight / (SuspensionHeight + HeightBetweenWpAndSuspension);
    }

    public double GetCie52RoomIndex()
    {
        // Room index k = L·W / (h·(L + W)), h being the workplane-to-luminaire distance. 5.4 by
        // 3.6 with h 1.7 gives 19.44 / 15.3 ≈ 1.27; h of zero gives infinity.
        return (Length * Width) / (HeightBetweenWpAndSuspension * (Length + Width));
    }

    /// <summary>
    /// Sets the height of the suspension.
    /// </summary>
    /// <param name="suspensionHeight">Height of the suspension in meters from the roof.</param>
    public void SetSuspensionHeight(double suspensionHeight)
    {
        // The argument acts as the luminaire height above the floor: SuspensionHeight becomes the
        // drop from the ceiling, and HeightBetweenWpAndSuspension equals the argument minus the
        // workplane height, negative if below the workplane.
        if (!Height.IsZero())
        {
            SuspensionHeight = Height - suspensionHeight;
            HeightBetweenWpAndSuspension = Height - WorkplaneHeight - SuspensionHeight;
        }
        else
        {
            // With zero height both values fall back to 3.0 and HeightBetweenWpAndSuspension keeps
            // its previous value.
            SuspensionHeight = WorkplaneHeight = 3.0d;
        }
    }

    /// <summary>
    /// Sets the length of the room.
    /// </summary>
    /// <param name="roomLength">
    /// Length of the room.
    /// </param>
    public void SetRoomLength(double roomLength)
    {
        Length = roomLength;
        Area = Length * Width;
    }

    /// <summary>
    /// Sets the width of the room.
    /// </summary>
    /// <param name="roomWidth">
    /// Width of the room.
    /// </param>
    public void SetRoomWidth(double roomWidth)
    {
        Width = roomWidth;
        Area = Length * Width;
    }

    /// <summary>
    /// Sets the height of the room.
    /// </summary>
    /// <param name="roomHeight">
    /// Height of the room.
    /// </param>
    public void SetRoomHeight(double roomHeight)
    {
        // SuspensionHeight and HeightBetweenWpAndSuspension are not recomputed here;
        // SetSuspensionHeight has to run again for them to follow.
        Height = roomHeight;
    }

    /// <summary>
    /// Sets the length of the border area.
    /// </summary>
    /// <param name="borderAreaLength">
    /// Length of the border area.
    /// </param>
    public void SetBorderAreaLength(double borderAreaLength)
    {
        BorderAreaLength = borderAreaLength;
    }

    /// <summary>
    /// Sets the width of the border area.
    /// </summary>
    /// <param name="borderAreaWidth">
    /// Width of the border area.
    /// </param>
    public void SetBorderAreaWidth(double borderAreaWidth)
    {
        BorderAreaWidth = borderAreaWidth;
    }

    /// <summary>
    /// Sets the effective reflection of the floor material.
    /// </summary>
    /// <param name="reflectionFloor">The effective reflection of the floor.</param>
    public void SetReflectionWorkplane(double reflectionFloor)
    {
        ReflectionWorkplane = reflectionFloor;
    }

    /// <summary>
    /// Sets the effective reflection values.
    /// </summary>
    /// <param name="reflectionCeiling">The reflection ceiling.</param>
    /// <param name="reflectionWalls">The reflection walls.</param>
    /// <param name="reflectionFloor">The reflection floor.</param>
    public void SetReflectionValues(double reflectionCeiling, double reflectionWalls, double reflectionFloor)
    {
        ReflectionCeiling = reflectionCeiling;
        ReflectionWalls = reflectionWalls;
        // The frieze follows the walls, as in the parameter constructor.
        ReflectionFrieze = reflectionWalls;
        ReflectionWorkplane = reflectionFloor;
        // Only this setter raises NeedToBeRecalculated; the single-value setters do not.
        NeedToBeRecalculated.InvokeImpl(this, true);
    }

    #endregion Public Methods

    #region Events

    /// <summary>
    /// Occurs when the object requires methods to be recalculated.
    /// </summary>
    public event EventHandler<ValueEventArgs<bool>> NeedToBeRecalculated;

    #endregion Events

    #region Creator Static

    public static Result<IRoom> Create(IRoomParams p)
    {
        // Dimensions must be strictly positive.
        if (p.Length <= 0 || p.Width <= 0 || p.Height <= 0)
        {
            return Result.Fail(new Error("Length, width or height should not be negative or zero."));
        }

        // Only negative reflectances are rejected; no upper limit is checked.
        if (p.RhoCeiling < 0 || p.RhoWalls < 0 || p.RhoFloor < 0)
        {
            return Result.Fail(new Error("Reflection should not be negative."));
        }

        // The workplane must lie in [0, Height).
        if (p.WorkplaneHeight >= p.Height || p.WorkplaneHeight < 0)
        {
            return Result.Fail(new Error("Workplane should not be out of room."));
        }

        return new Room(p);
    }

    #endregion Creator Static
}

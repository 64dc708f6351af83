/*
 * Models a rectangular room for CIE utilization calculations: its size, border areas, surface
 * reflectances and workplane height, plus derived heights used for the room index and the
 * suspension ratio. Create checks IRoomParams and builds the room, and the internal constructor
 * copies another IRoom value by value. SetSuspensionHeight must run before GetSuspensionRatio or
 * GetCie52RoomIndex, because only it sets the suspension height and the workplane-to-luminaire
 * height. SetReflectionValues raises NeedToBeRecalculated; the other setters change values without
 * notice.
 */
using Landeno.PhotometrySuite.Analytics.Public;
using Landeno.PhotometrySuite.Core.Infrastructure;
using Landeno.PhotometrySuite.Core.MathFunctions;

using System;

using FluentResults;

namespace Landeno.PhotometrySuite.Analytics.CIE.Utilization;

/// <summary>
/// Represents pseudo LED room.
/// </summary>
internal class Room : IRoom
{
  // For CIE standard LEO height should be zero.
  // Not changeable!
  private Room(IRoomParams p)
  {
    // Frieze reflectance is taken from the walls. The floor value fills both the current and the
    // original workplane reflectance, and the original has no setter, so it is kept when the
    // current one changes. LeoHeight is never assigned, so it stays 0.
    Origin = p.Origin;

    Length = p.Length;
    Width = p.Width;
    Height = p.Height;

    BorderAreaLength = p.BorderAreaLength;
    BorderAreaWidth = p.BorderAreaWidth;

    ReflectionWalls = p.RhoWalls;
    ReflectionFrieze = p.RhoWalls;
    ReflectionCeiling = p.RhoCeiling;
    OriginalReflectionWorkplane = p.RhoFloor;
    ReflectionWorkplane = p.RhoFloor;

    UseRhoEffectiveForWorkplane = p.UseRhoEffectiveForFloor;

    WorkplaneHeight = p.WorkplaneHeight;

    // A workplane at or above the ceiling is pulled 0.1 below it.
    if (WorkplaneHeight > Height || WorkplaneHeight.IsEqual(Height))
    {
      WorkplaneHeight = Height - 0.1;
    }

    // Area is fixed here; SetRoomLength and SetRoomWidth do not update it.
    Area = Length * Width;
  }

  internal Room(IRoom p)
  {
    // Copies every value, including the suspension heights and existing illuminances that the
    // params constructor leaves at zero; the origin is a new Point3D built from the source's
    // origin.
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

  /// <summary>
  /// Gets DefaultRoomIndex.
  /// </summary>
  public static double DefaultRoomIndex => 2.5d;

  /// <summary>
  /// Gets constant LEO height
  /// </summary>
  public double LeoHeight { get; }

  /// <inheritdoc/>
  public double Length { get; private set; }

  /// <inheritdoc/>
  public double Width { get; private set; }

  /// <inheritdoc/>
  public double Height { get; private set; }

  /// <inheritdoc/>
  public double BorderAreaLength { get; private set; }

  /// <inheritdoc/>
  public double BorderAreaWidth { get; private set; }

  /// <inheritdoc/>
  public double Area { get; }

  /// <inheritdoc/>
  public Point3D Origin { get; }

  /// <inheritdoc/>
  public double WorkplaneHeight { get; private set; }

  /// <inheritdoc/>
  public double SuspensionHeight { get; private set; }

  /// <inheritdoc/>
  public double HeightBetweenWpAndSuspension { get; private set; }

  /// <inheritdoc/>
  public double ReflectionCeiling { get; private set; }

  /// <inheritdoc/>
  public double ReflectionWalls { get; private set; }

  /// <inheritdoc/>
  public double ReflectionFrieze { get; private set; }

  /// <inheritdoc/>
  public double OriginalReflectionWorkplane { get; }

  /// <inheritdoc/>
  public double ReflectionWorkplane { get; private set; }

  /// <inheritdoc/>
  public bool UseRhoEffectiveForWorkplane { get; set; }

  /// <inheritdoc/>
  public double ExistingIlluminanceNew { get; set; }

  /// <inheritdoc/>
  public double ExisitingIlluminanceMaintenance { get; set; }

  /// <inheritdoc/>
  public double GetSuspensionRatio()
  {
    // This is the luminaire-to-ceiling distance as a share of the whole ceiling-to-workplane
    // distance; with the values from the SetSuspensionHeight example, 0.3 / 2.0 = 0.15.
    return SuspensionHeight / (SuspensionHeight + HeightBetweenWpAndSuspension);
  }

  /// <inheritdoc/>
  public double GetCie52RoomIndex()
  {
    // Floor area is divided by the workplane-to-luminaire height times length plus width; 5.4 ×
    // 3.6 = 19.44 over 1.7 × 9.0 gives about 1.27.
    return (Length * Width) / (HeightBetweenWpAndSuspension * (Length + Width));
  }

  /// <inheritdoc/>
  public void SetSuspensionHeight(double suspensionHeight)
  {
    // The argument is subtracted from the room height: for Height 2.8, workplane 0.8 and an
    // argument of 2.5, SuspensionHeight becomes 0.3 and HeightBetweenWpAndSuspension 1.7. With
    // Height zero, suspension and workplane heights are both set to 3 and the between height is
    // left as it was.
    if (!Height.IsZero())
    {
      SuspensionHeight = Height - suspensionHeight;
      HeightBetweenWpAndSuspension = Height - WorkplaneHeight - SuspensionHeight;
    }
    else
    {
      SuspensionHeight = WorkplaneHeight = 3d;
    }
  }

  /// <inheritdoc/>
  public void SetRoomLength(double roomLength)
  {
    Length = roomLength;
  }

  /// <inheritdoc/>
  public void SetRoomWidth(double roomWidth)
  {
    Width = roomWidth;
  }

  /// <inheritdoc/>
  public void SetRoomHeight(double roomHeight)
  {
    Height = roomHeight;
  }

  /// <inheritdoc/>
  public void SetBorderAreaLength(double borderAreaLength)
  {
    BorderAreaLength = borderAreaLength;
  }

  /// <inheritdoc/>
  public void SetBorderAreaWidth(double borderAreaWidth)
  {
    BorderAreaWidth = borderAreaWidth;
  }

  /// <inheritdoc/>
  public void SetReflectionWorkplane(double reflectionFloor)
  {
    ReflectionWorkplane = reflectionFloor;
  }

  /// <inheritdoc/>
  public void SetReflectionValues(double reflectionCeiling, double reflectionWalls, double reflectionFloor)
  {
    ReflectionCeiling = reflectionCeiling;
    ReflectionWalls = reflectionWalls;
    ReflectionFrieze = reflectionWalls;
    ReflectionWorkplane = reflectionFloor;

    // This is the only setter that raises the event, passing true through InvokeImpl.
    NeedToBeRecalculated.InvokeImpl(this, true);
  }

  public event EventHandler<ValueEventArgs<bool>> NeedToBeRecalculated;

  public static Result<IRoom> Create(IRoomParams p)
  {
    // Rejects zero or negative sizes, negative reflectances, and a workplane below 0 or at or
    // above the room height; reflectances above 1 pass.
    if (p.Length <= 0 || p.Width <= 0 || p.Height <= 0)
    {
      return Result.Fail("Length, width or height should not be negative or zero.");
    }

    if (p.RhoCeiling < 0 || p.RhoWalls < 0 || p.RhoFloor < 0)
    {
      return Result.Fail("Reflection should not be negative.");
    }

    if (p.WorkplaneHeight >= p.Height || p.WorkplaneHeight < 0)
    {
      return Result.Fail("Workplane should not be out of room.");
    }

    return new Room(p);
  }
}

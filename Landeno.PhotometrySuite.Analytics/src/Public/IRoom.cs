using Landeno.PhotometrySuite.Core.Infrastructure;
using Landeno.PhotometrySuite.Core.MathFunctions;
using System;

namespace Landeno.PhotometrySuite.Analytics.Abstractions
{
	/// <summary>
	/// The Room interface.
	/// </summary>
	public interface IRoom
	{
		/// <summary>
		/// Gets the room's length.
		/// </summary>
		/// <value>
		/// The room's length.
		/// </value>
		double Length { get; }

		/// <summary>
		/// Gets the room's width.
		/// </summary>
		/// <value>
		/// The room's width.
		/// </value>
		double Width { get; }

		/// <summary>
		/// Gets the room's height.
		/// </summary>
		/// <value>
		/// The room's height.
		/// </value>
		double Height { get; }

		/// <summary>
		/// Gets the room's border area length.
		/// </summary>
		/// <value>
		/// The room's border area length.
		/// </value>
		double BorderAreaLength { get; }

		/// <summary>
		/// Gets the room's border area width.
		/// </summary>
		/// <value>
		/// The room's border area width.
		/// </value>
		double BorderAreaWidth { get; }

		/// <summary>
		/// Gets the room's area.
		/// </summary>
		/// <value>
		/// The room's area.
		/// </value>
		double Area { get; }

		/// <summary>
		/// Gets the room origin.
		/// </summary>
		/// <value>
		/// The room origin.
		/// </value>
		Point3D Origin { get; }

		/// <summary>
		/// Gets the room's height of the work plane.
		/// </summary>
		/// <value>
		/// The workplane's height.
		/// </value>
		double WorkplaneHeight { get; }

		/// <summary>
		/// Gets the room's suspension height.
		/// </summary>
		/// <value>
		/// The room's suspension height.
		/// </value>
		double SuspensionHeight { get; }

		/// <summary>
		/// Gets the room's height between workplane and suspension.
		/// </summary>
		/// <value>
		/// The room's height between workplane and suspension.
		/// </value>
		double HeightBetweenWpAndSuspension { get; }

		/// <summary>
		/// Gets the room's reflection ceiling.
		/// </summary>
		/// <value>
		/// The room's reflection ceiling.
		/// </value>
		double ReflectionCeiling { get; }

		/// <summary>
		/// Gets the room's reflection walls.
		/// </summary>
		/// <value>
		/// The room's reflection walls.
		/// </value>
		double ReflectionWalls { get; }

		/// <summary>
		/// Gets the room's reflection frieze.
		/// </summary>
		/// <value>
		/// The room's reflection frieze.
		/// </value>
		double ReflectionFrieze { get; }

		/// <summary>
		/// Gets the room's original reflection workplane.
		/// </summary>
		/// <value>
		/// The room's original reflection workplane.
		/// </value>
		/// <remarks>
		/// Roh'eff and direct reflection value are different or equal in all cases.
		/// </remarks>
		double OriginalReflectionWorkplane { get; }

		/// <summary>
		/// Gets the room's actual reflection workplane.
		/// </summary>
		/// <value>
		/// The room's reflection workplane.
		/// </value>
		/// <remarks>
		/// It depends on <see cref="UseRhoEffectiveForWorkplane"/>
		/// </remarks>
		double ReflectionWorkplane { get; }

		/// <summary>
		/// Gets or sets a value indicating whether to use rho effective for the floor or the direct value.
		/// </summary>
		/// <value>
		///   <c>true</c> if rho effectvie is considered; otherwise, <c>false</c>.
		/// </value>
		bool UseRhoEffectiveForWorkplane { get; set; }

		/// <summary>
		/// Gets or sets the existing new illuminance.
		/// </summary>
		/// <value>
		/// The existing new illuminance.
		/// </value>
		double ExistingIlluminanceNew { get; set; }

		/// <summary>
		/// Gets or sets the existing maintenance illuminance.
		/// </summary>
		/// <value>
		/// The existing maintenance illuminance.
		/// </value>
		double ExisitingIlluminanceMaintenance { get; set; }

		/// <summary>
		/// Sets the suspension height.
		/// </summary>
		/// <param name="suspensionHeight">The suspension height.</param>
		void SetSuspensionHeight(double suspensionHeight);

		/// <summary>
		/// Sets the room length.
		/// </summary>
		/// <param name="roomLength">Length of the room.</param>
		void SetRoomLength(double roomLength);

		/// <summary>
		/// Sets the room width.
		/// </summary>
		/// <param name="roomWidth">Width of the room.</param>
		void SetRoomWidth(double roomWidth);

		/// <summary>
		/// Sets the room height.
		/// </summary>
		/// <param name="roomHeight">Height of the room.</param>
		void SetRoomHeight(double roomHeight);

		/// <summary>
		/// Sets the border area length.
		/// </summary>
		/// <param name="borderAreaLength">Length of the border area.</param>
		void SetBorderAreaLength(double borderAreaLength);

		/// <summary>
		/// Sets the border area width.
		/// </summary>
		/// <param name="borderAreaWidth">Width of the border area.</param>
		void SetBorderAreaWidth(double borderAreaWidth);

		/// <summary>
		/// Gets the suspension ratio.
		/// </summary>
		/// <returns></returns>
		double GetSuspensionRatio();

		/// <summary>
		/// Sets the reflection values for ceiling, walls and floor
		/// </summary>
		/// <param name="reflectionCeiling">The ceiling.</param>
		/// <param name="reflectionWalls">The walls.</param>
		/// <param name="reflectionFloor">The floor.</param>
		/// <remarks>
		/// It calculates the following reflection values dependent on the input values:
		/// 1. Ceiling
		/// 2. Walls
		/// 3. Workplane original ROHeff value
		/// 4. Workplane direct value
		/// </remarks>
		void SetReflectionValues(double reflectionCeiling, double reflectionWalls, double reflectionFloor);

		/// <summary>
		/// Gets the CIE 52 room index.
		/// </summary>
		/// <returns></returns>
		double GetCie52RoomIndex();

		/// <summary>
		/// Sets the reflection floor.
		/// </summary>
		/// <param name="value">The value.</param>
		void SetReflectionWorkplane(double value);

		/// <summary>
		/// This is the only change notification in this contract: the Set methods return void and
		/// the settable flags and illuminances have no other event. Handlers get the sender and a
		/// bool wrapped in ValueEventArgs&lt;bool&gt;. Values read earlier, such as
		/// GetCie52RoomIndex, GetSuspensionRatio or ReflectionWorkplane, do not update themselves
		/// when this event fires. A listener has to read them again after it fires.
		/// </summary>
		event EventHandler<ValueEventArgs<bool>> NeedToBeRecalculated;
	}

	/// <summary>
	/// The interface for room parameters
	/// </summary>
	public interface IRoomParams
	{
		/// <summary>
		/// Gets or sets the length.
		/// </summary>
		/// <value>
		/// The length.
		/// </value>
		double Length { get; set; }

		/// <summary>
		/// Gets or sets the width.
		/// </summary>
		/// <value>
		/// The width.
		/// </value>
		double Width { get; set; }

		/// <summary>
		/// Gets or sets the height.
		/// </summary>
		/// <value>
		/// The height.
		/// </value>
		double Height { get; set; }

		/// <summary>
		/// Gets or sets the border length of the area.
		/// </summary>
		/// <value>
		/// The border length of the area.
		/// </value>
		double BorderAreaLength { get; set; }

		/// <summary>
		/// Gets or sets the border width of the area.
		/// </summary>
		/// <value>
		/// The border width of the area.
		/// </value>
		double BorderAreaWidth { get; set; }

		/// <summary>
		/// Gets or sets the height of the workplane.
		/// </summary>
		/// <value>
		/// The height of the workplane.
		/// </value>
		double WorkplaneHeight { get; set; }

		/// <summary>
		/// Gets or sets the ρ ceiling.
		/// </summary>
		/// <value>
		/// The ρ ceiling.
		/// </value>
		double RhoCeiling { get; set; }

		/// <summary>
		/// Gets or sets the ρ walls.
		/// </summary>
		/// <value>
		/// The ρ walls.
		/// </value>
		double RhoWalls { get; set; }

		/// <summary>
		/// Gets or sets the ρ floor.
		/// </summary>
		/// <value>
		/// The ρ floor.
		/// </value>
		/// <remarks>
		/// This value is based on the user input. Doesn't matter of the marker UseRhoEffectiveForWorkplane is true or false.
		/// </remarks>
		double RhoFloor { get; set; }

		/// <summary>
		/// Gets or sets the origin.
		/// </summary>
		/// <value>
		/// The origin.
		/// </value>
		Point3D Origin { get; set; }

		/// <summary>
		/// Gets or sets a value indicating whether [use RHOEFF for floor] instead of direct value.
		/// </summary>
		/// <value>
		///   <c>true</c> if [use RHOEFF for floor]; otherwise, <c>false</c>.
		/// </value>
		bool UseRhoEffectiveForFloor { get; set; }
	}
}

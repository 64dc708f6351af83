using Landeno.PhotometrySuite.Analytics.Abstractions;
using Landeno.PhotometrySuite.Charts.Abstractions.Settings;
using Landeno.PhotometrySuite.Core.Interfaces;

namespace Landeno.PhotometrySuite.Charts;

/// <summary>
/// Abstract base class for utilization charts, providing the room, the utilization grid result,
/// the photometry data and the light distribution of the first luminaire.
/// </summary>
public abstract class UtilizationChart : Chart
{
	#region Protected Methods

	/// <summary>
	/// Constructor
	/// </summary>
	/// <param name="settings">Settings that specify how to render the chart.</param>
	protected UtilizationChart(IRoom room, IUtilizationGridResult gridResult, IPhotometryData photometry, Settings settings)
		: base(photometry.MsgHandler, settings)
	{
		// Changes the caller's room and arrangement in place.
		if (room.BorderAreaLength != 0 || room.BorderAreaWidth != 0)
		{
			room.SetRoomLength(room.Length + room.BorderAreaLength);
			room.SetRoomWidth(room.Width + room.BorderAreaWidth);
			// Half the border sits on each side, so positions shift by half: length 10 with border
			// 2 becomes 12, shifted by 1.
			gridResult.Arrangement.MoveLuminairePositions(new(room.BorderAreaLength / 2, room.BorderAreaWidth / 2, 0));
			// Zeroed last, since the lines above read these values; a later chart built on the
			// same room then adds nothing again.
			room.SetBorderAreaLength(0);
			room.SetBorderAreaWidth(0);
		}

		Room = room;
		UtilizationGridResult = gridResult;
		Data = photometry;
		LightDistribution = Data.ReadModel.Leos[0].Photometry.LightDistribution;
	}

	#endregion

	#region Protected Properties

	/// <summary>
	/// Room
	/// </summary>
	protected IRoom Room
	{
		get;
	}

	/// <summary>
	/// Photometry
	/// </summary>
	protected IPhotometryData Data
	{
		get;
	}

	/// <summary>
	/// LightDistribution
	/// </summary>
	protected ILightDistribution LightDistribution
	{
		get;
	}

	/// <summary>
	/// UtilizationGridResult
	/// </summary>
	protected IUtilizationGridResult UtilizationGridResult { get; }

	#endregion
}

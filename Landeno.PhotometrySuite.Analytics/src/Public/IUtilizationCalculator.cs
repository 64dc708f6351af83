using Landeno.PhotometrySuite.Analytics.CIE.Utilization;
using Landeno.PhotometrySuite.Analytics.Abstractions.Sensors;
using Landeno.PhotometrySuite.Core.Public;
using FluentResults;
using System.Collections.Generic;

namespace Landeno.PhotometrySuite.Analytics.Abstractions
{
	/// <summary>
	/// The Utilization Calculator interface.
	/// </summary>
	public interface IUtilizationCalculator
	{
		/// <summary>
		/// The room.
		/// </summary>
		IRoom Room { get; }

		/// <summary>
		/// The arrangement.
		/// </summary>
		IFieldArrangement Arrangement { get; }

		/// <summary>
		/// The sensor field arrangement.
		/// </summary>
		ISensorFieldArrangement SensorFieldArrangement { get; }

		/// <summary>
		/// A mutable list of the photometry data sets the calculations use. Adding or removing
		/// entries changes what later calls work on.
		/// </summary>
		IList<IPhotometryData> LightDistributions { get; }

		/// <summary>
		/// Gets the illuminance for existing arrangement.
		/// </summary>
		/// <param name="maintenanceFactor"></param>
		/// <returns>
		/// The calculated illuminance for an existing arrangement.
		/// </returns>
		Result<IUtilizationGridResult> GetIlluminanceForExistingArrangement(double maintenanceFactor);

		/// <summary>
		/// Gets the suggested arrangement for a given target illuminace.
		/// </summary>
		/// <param name="targetIlluminance">The target illuminance.</param>
		/// <param name="maintenanceFactor">The maintenance factor.</param>
		/// <returns>
		/// a suggested luminaire arrangement that matches the target illuminance
		/// </returns>
		Result<IUtilizationGridResult> GetSuggestedArrangementForIlluminance(double targetIlluminance, double maintenanceFactor);

		/// <summary>
		/// Gets the sensor detection area for a given arrangement.
		/// </summary>
		/// <param name="givenArrangement">The given arrangement.</param>
		/// <param name="maintenance">The maintenance.</param>
		/// <returns></returns>
		Result<IUtilizationGridResult> GetSensorDetectionAreaForExistingArrangement(IFieldArrangement givenArrangement, double maintenance);

		/// <summary>
		/// Gets the suggested arrangement for illuminance and sensor detection area.
		/// </summary>
		/// <param name="targetIlluminance">The target illuminance.</param>
		/// <param name="maintenanceFactor">The maintenance factor.</param>
		/// <returns></returns>
		Result<IUtilizationGridResult> GetSuggestedArrangementForIlluminanceAndSensorDetectionArea(double targetIlluminance, double maintenanceFactor);

		/// <summary>
		/// Gets the suggested arrangement for illuminance and fixed sensor count.
		/// </summary>
		/// <param name="targetIlluminance">The target illuminance.</param>
		/// <param name="maintenanceFactor">The maintenance factor.</param>
		/// <param name="sensorCountInWidth">The sensor count in width.</param>
		/// <param name="sensorCountInLength">The sensor count in length.</param>
		/// <returns></returns>
		Result<IUtilizationGridResult> GetSuggestedArrangementForIlluminanceAndFixedSensorCount(double targetIlluminance, double maintenanceFactor, int sensorCountInWidth, int sensorCountInLength);

		/// <summary>
		/// Like GetSensorDetectionAreaForExistingArrangement, but the sensor grid is fixed by
		/// counts in width and length instead of being derived. The Result carries either the grid
		/// result or errors, so check IsFailed before reading Value.
		/// </summary>
		Result<IUtilizationGridResult> GetSensorDetectionAreaForExistingArrangementAndFixedSensorCount(IFieldArrangement givenArrangement, double maintenance, int sensorCountInWidth, int sensorCountInLength);

		/// <summary>
		/// The room is passed in rather than taken from the Room property, so any room can be
		/// checked. Border defaults to Border.XandY when omitted.
		/// </summary>
		bool DoesArrangementFitInRoom(IRoom room, IFieldArrangement arrangement, Border border = Border.XandY);
	}

	/// <summary>
	/// The Utilization Grid Result interface.
	/// </summary>
	public interface IUtilizationGridResult
	{
		/// <summary>
		/// The arrangement.
		/// </summary>
		IFieldArrangement Arrangement { get; }

		/// <summary>
		/// The sensor field arrangement.
		/// </summary>
		ISensorFieldArrangement SensorFieldArrangement { get; }

		/// <summary>
		/// Illuminance for the new installation. It pairs with IlluminanceMaintenanceValue, which
		/// comes from the same result.
		/// </summary>
		double IlluminanceNewValue { get; }

		/// <summary>
		/// Illuminance after the maintenance factor given to the calculator method that produced
		/// this result.
		/// </summary>
		double IlluminanceMaintenanceValue { get; }
	}
}

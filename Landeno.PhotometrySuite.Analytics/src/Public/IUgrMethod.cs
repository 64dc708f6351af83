using System.Collections.Generic;

namespace Landeno.PhotometrySuite.Analytics.Abstractions
{
	/// <summary>
	/// The UGR Method
	/// </summary>
	public interface IUgrMethod
	{
		/// <summary>
		/// Gets the dimensions of the UGR-Method
		/// </summary>
		/// <value>
		/// The dimensions of the UGR-Method.
		/// </value>
		int[,] Dimensions { get; }

		/// <summary>
		/// Gets the reflections of the UGR-Method.
		/// </summary>
		/// <value>
		/// The reflections of the UGR-Method.
		/// </value>
		double[,] Reflections { get; }

		/// <summary>
		/// Gets the distance factor of the UGR-Method.
		/// </summary>
		/// <value>
		/// The distance factor.
		/// </value>
		double[] DistanceFactor { get; }

		/// <summary>
		/// Gets the UGR table results.
		/// </summary>
		/// <returns>The UGR table results</returns>
		IUgrTableResults GetUgrTableResults();
	}

	/// <summary>
	/// The UGR table results interface.
	/// </summary>
	public interface IUgrTableResults
	{
		/// <summary>
		/// Gets the reference flux.
		/// </summary>
		/// <value>
		/// The reference flux.
		/// </value>
		double ReferenceFlux { get; }

		/// <summary>
		/// Gets the UGR values.
		/// </summary>
		/// <value>
		/// The UGR values.
		/// </value>
		IDictionary<ViewDirection, double[]> UgrValues { get; }

		/// <summary>
		/// Gets the variations.
		/// </summary>
		/// <value>
		/// The variations.
		/// </value>
		IDictionary<ViewDirection, double[]> Variations { get; }

		/// <summary>
		/// Gets the standard table indices.
		/// </summary>
		/// <value>
		/// The standard table indices.
		/// </value>
		IDictionary<ViewDirection, int> StdTableIndicies { get; }

		/// <summary>
		/// Gets the correction summands.
		/// </summary>
		/// <value>
		/// The correction summands.
		/// </value>
		IDictionary<ViewDirection, double> CorrectionSummands { get; }

		/// <summary>
		/// Gets the UGR table value as string.
		/// </summary>
		/// <param name="direction">The direction.</param>
		/// <returns></returns>
		string GetStdTableValueAsString(ViewDirection direction);

		/// <summary>
		/// Gets the UGR correction summand as string.
		/// </summary>
		/// <param name="direction">The direction.</param>
		/// <returns></returns>
		string GetCorrectionSummandAsString(ViewDirection direction);

		/// <summary>
		/// Gets the correction summands for variations as string.
		/// </summary>
		/// <param name="direction">The direction.</param>
		/// <param name="idx">The index to get the value.</param>
		/// <returns></returns>
		string GetCorrectionSummandsForVariationsAsString(ViewDirection direction, int idx);

		/// <summary>
		/// Gets the correction summands for variations for both distance.
		/// </summary>
		/// <param name="direction">The direction.</param>
		/// <param name="distance">The distance.</param>
		/// <param name="leftValue">The left value. Left value depends on direction and distance</param>
		/// <param name="rightValue">The right value. Right value depends on direction and distance</param>
		void GetCorrectionSummandsForVariations(ViewDirection direction, LuminaireDistance distance, out double leftValue, out double rightValue);

		/// <summary>
		/// Gets the UGR value.
		/// </summary>
		/// <param name="reflections">The reflections.</param>
		/// <param name="roomSizeX">The room size x.</param>
		/// <param name="roomSizeY">The room size y.</param>
		/// <param name="viewDirection">The view direction.</param>
		/// <returns>
		/// The UGR value based on reflection, room and direction
		/// </returns>
		double GetUgrValue(Reflection reflections, RoomSizeX roomSizeX, RoomSizeY roomSizeY, ViewDirection viewDirection);
	}
}

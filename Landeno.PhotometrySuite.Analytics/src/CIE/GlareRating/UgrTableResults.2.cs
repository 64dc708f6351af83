using System;
using System.Collections.Generic;
using System.Globalization;

using Landeno.PhotometrySuite.Analytics.Public;

using static Landeno.PhotometrySuite.Core.MathFunctions.DoubleExtension;

namespace Landeno.PhotometrySuite.Analytics.CIE.GlareRating;

/// <summary>
/// Provides access to UGR (Unified Glare Rating) table values and associated metadata for artificial lighting glare
/// calculations according to CIE standards.
/// </summary>
/// <remarks>UgrTableResults encapsulates the results of UGR calculations using the tabular method defined by CIE
/// 117-1995. It supplies both the UGR values and related information such as variations, standard table indices and
/// correction summands, and offers convenience methods for querying these values by contextual parameters such
/// as reflections, room geometry, and viewing direction. This class is typically used by UGR calculation routines and
/// is not intended for direct instantiation outside the analytics subsystem.</remarks>
internal class UgrTableResults : IUgrTableResults
{
    private readonly UgrTableSize _ugrTableSize;

    /// <summary>
    /// Initializes a new instance of the UgrTableResults class with the specified reference photometric flux.
    /// </summary>
    /// <param name="referenceFlux">The reference photometric flux value, in lumens, to be associated with the UGR table results. This value is
    /// used in subsequent calculations and recalculations related to correction factors.</param>
    public UgrTableResults(double referenceFlux)
    {
        ReferenceFlux = referenceFlux;

        // Six entries per direction, which is three luminaire distances times a maximum and
        // minimum pair.
        Variations =
            new Dictionary<ViewDirection, double[]>
            {
                { ViewDirection.Crosswise, new double[6] }, { ViewDirection.Endwise, new double[6] }
            };

        // Indices start at 0 and are overwritten by the calculation; -1 marks that no standard
        // table was matched.
        StdTableIndicies =
            new Dictionary<ViewDirection, int> { { ViewDirection.Crosswise, 0 }, { ViewDirection.Endwise, 0 } };

        CorrectionSummands =
            new Dictionary<ViewDirection, double> { { ViewDirection.Crosswise, 0d }, { ViewDirection.Endwise, 0d } };

        UgrValues = new Dictionary<ViewDirection, double[]>
        {
            { ViewDirection.Crosswise, new double[_ugrTableSize.CountOfUgrEntries] },
            { ViewDirection.Endwise, new double[_ugrTableSize.CountOfUgrEntries] }
        };
    }

    /// <summary>
    /// Gets the reference flux value, expressed in lumens, that is used for flux-related calculations.
    /// </summary>
    public double ReferenceFlux { get; }

    /// <summary>
    /// Gets a collection of unified glare rating (UGR) values for each direction, represented as arrays of doubles.
    /// </summary>
    public IDictionary<ViewDirection, double[]> UgrValues { get; }

    /// <summary>
    /// Gets the correction values for the variation of the observer position for each direction.
    /// </summary>
    public IDictionary<ViewDirection, double[]> Variations { get; }

    /// <summary>
    /// Gets the index of the standard table used for each viewing direction.
    /// </summary>
    public IDictionary<ViewDirection, int> StdTableIndicies { get; }

    /// <summary>
    /// Gets the correction summands associated with each viewing direction.
    /// </summary>
    public IDictionary<ViewDirection, double> CorrectionSummands { get; }

    /// <summary>
    /// Returns a string representation of the standard table value for the specified view direction.
    /// </summary>
    /// <param name="direction">The view direction for which to retrieve the table value.</param>
    /// <returns>A string indicating the standard table value for the specified direction formatted as "BK" followed by a
    /// two-digit number, or "----" if no value is available.</returns>
    public string GetStdTableValueAsString(ViewDirection direction)
    {
        var tableValue = StdTableIndicies[direction];

        // For example, index 3 prints as "BK03".
        return tableValue != -1
            ? $"BK{tableValue:00}"
            : "----";
    }

    /// <summary>
    /// Returns the correction summand for the specified direction as a formatted string with one digit after the decimal
    /// point.
    /// </summary>
    /// <param name="direction">The direction for which to retrieve the correction summand.</param>
    /// <returns>A string representing the correction summand for the specified direction, formatted with one digit after the
    /// decimal point. Returns "----" if the correction summand is zero.</returns>
    public string GetCorrectionSummandAsString(ViewDirection direction)
    {
        var correctionValue = CorrectionSummands[direction];

        // A summand that IsZero treats as zero prints as "----", the same as when no table was
        // matched.
        return !correctionValue.IsZero()
            ? string.Format(CultureInfo.InvariantCulture, "{0:F1}", correctionValue)
            : "----";
    }

    /// <summary>
    /// Gets a formatted string representing the correction summands for the specified viewing direction and index.
    /// </summary>
    /// <param name="direction">The viewing direction for which to retrieve the correction summands. Must be a valid ViewDirection value.</param>
    /// <param name="idx">The zero-based index specifying which pair of correction summands to retrieve for the given direction.</param>
    /// <returns>A string containing the two correction summand values for the specified direction and index, separated by a
    /// slash. Each value is formatted with one digit after the decimal point and includes a leading plus sign if
    /// positive.</returns>
    public string GetCorrectionSummandsForVariationsAsString(ViewDirection direction, int idx)
    {
        // idx selects a distance pair and must be 0 to 2, because each array holds six entries.
        var value1 = Variations[direction][idx * 2];
        var value2 = Variations[direction][idx * 2 + 1];

        var isValue1Positive = value1 > 0;
        // Only positive values get a leading plus. For example, 1.234 and -0.56 print as "+1.2 /
        // -0.6".
        var value1String = string.Format(CultureInfo.InvariantCulture, isValue1Positive ? "+{0:F1}" : "{0:F1}", value1);

        var isValue2Positive = value2 > 0;
        var value2String = string.Format(CultureInfo.InvariantCulture, isValue2Positive ? "+{0:F1}" : "{0:F1}", value2);

        return value1String + " / " + value2String;
    }

    /// <summary>
    /// Gets the unified glare rating (UGR) value for the specified reflection, room size, and viewing direction.
    /// </summary>
    /// <param name="reflections">The reflection type to use when looking up the UGR value. Determines which reflection column is accessed.</param>
    /// <param name="roomSizeX">The room size along the X axis. Used to select the appropriate row in the UGR table.</param>
    /// <param name="roomSizeY">The room size along the Y axis. Used to select the appropriate column in the UGR table.</param>
    /// <param name="viewDirection">The viewing direction for which to retrieve the UGR value. Determines the specific UGR table used.</param>
    /// <returns>The UGR value corresponding to the specified reflection, room size, and viewing direction.</returns>
    /// <exception cref="ArgumentOutOfRangeException">Thrown if the specified room sizes are not within the supported range.</exception>
    public double GetUgrValue(
        Reflection reflections,
        RoomSizeX roomSizeX,
        RoomSizeY roomSizeY,
        ViewDirection viewDirection
    )
    {
        var reflectionIndex = (int)reflections;
        var roomSizeYIndex = (int)roomSizeY;
        var roomSizeXIndex = (int)roomSizeX;

        // These combinations have no matching Dimensions row and are rejected. No other range
        // check is made, including for the reflection value.
        if (
            (roomSizeXIndex >= 12 && roomSizeYIndex < 2) ||
            (roomSizeXIndex == 16 && roomSizeYIndex > 4)
        )
        {
            throw new ArgumentOutOfRangeException();
        }

        // Rows from index 12 on start at length 4, so the Y value is moved down by two entries.
        if (roomSizeXIndex >= 12)
        {
            roomSizeYIndex -= 2;
        }

        // The index is (X + Y) * CountOfReflections + reflection, the same room-then-reflection
        // layout that CalculateCorrectedUgrResults writes.
        return UgrValues[viewDirection][
            roomSizeXIndex * _ugrTableSize.CountOfReflections +
            roomSizeYIndex * _ugrTableSize.CountOfReflections + reflectionIndex
        ];
    }

    /// <summary>
    /// Retrieves the variation correction summands for the specified viewing direction and measurement distance.
    /// </summary>
    /// <param name="direction">The viewing direction for which to obtain the correction summands.</param>
    /// <param name="distance">The measurement distance used to select the appropriate correction summands.</param>
    /// <param name="leftValue">When this method returns, contains the correction summand for the left-hand side of the measurement pair.</param>
    /// <param name="rightValue">When this method returns, contains the correction summand for the right-hand side of the measurement pair.</param>
    public void GetCorrectionSummandsForVariations(
        ViewDirection direction,
        LuminaireDistance distance,
        out double leftValue,
        out double rightValue
    )
    {
        // The enum value times 2 indexes a six-entry array, so only values 0 to 2 are valid;
        // larger ones throw IndexOutOfRangeException.
        leftValue = Variations[direction][(int)distance * 2];
        rightValue = Variations[direction][(int)distance * 2 + 1];
    }
}

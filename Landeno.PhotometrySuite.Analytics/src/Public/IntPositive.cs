using System;
using System.Diagnostics.CodeAnalysis;

namespace Landeno.PhotometrySuite.Analytics.Abstractions;

/// <summary>
/// An integer that may only be initialized to a positive value.
/// </summary>
[ExcludeFromCodeCoverage]
public struct IntPositive
{
    /// <summary>
    /// The wrapped int value.
    /// </summary>
    private readonly int _value;

    /// <summary>
    /// A private constructor preventing to set the value to a negative integer.
    /// </summary>
    /// <exception cref="ArgumentOutOfRangeException">If the value to initialize is negative.</exception>
    private IntPositive(int value)
    {
        // Only negatives are rejected, so zero is accepted, and default(IntPositive) also holds
        // zero.
        if (value < 0)
        {
            throw new ArgumentOutOfRangeException();
        }

        _value = value;
    }

    /// <summary>
    /// A cast operator to create an IntPositive object from an int.
    /// </summary>
    /// <param name="value">The value to initialize the IntPositive object with.</param>
    /// <returns>An IntPositive object as returned by the constructor.</returns>
    public static implicit operator IntPositive(int value)
    {
        // Because this conversion is implicit, assigning any negative int to an IntPositive throws
        // ArgumentOutOfRangeException where the assignment happens.
        return new IntPositive(value);
    }

    /// <summary>
    /// The cast operator to int from an IntPositive.
    /// </summary>
    /// <param name="value">The value to extract the number from.</param>
    /// <returns>The wrapped number.</returns>
    public static implicit operator int(IntPositive value)
    {
        // The conversion back is also implicit, so the wrapper can be passed wherever an int is
        // expected.
        return value._value;
    }

    /// <summary>
    /// Returns a string representation of the value.
    /// </summary>
    /// <returns>A string representation of the value.</returns>
    public override string ToString()
    {
        return $"{_value}";
    }
}

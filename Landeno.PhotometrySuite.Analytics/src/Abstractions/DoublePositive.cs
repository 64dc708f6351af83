using System;
using System.Diagnostics.CodeAnalysis;

namespace Landeno.PhotometrySuite.Analytics.Abstractions;

/// <summary>
/// A double that may only be initialized to a positive value (or zero), like <see cref="IntPositive"/>.
/// </summary>
[ExcludeFromCodeCoverage]
public struct DoublePositive
{
	private readonly double _value;

	private DoublePositive(double value)
	{
		if (value < 0)
		{
			throw new ArgumentOutOfRangeException();
		}

		_value = value;
	}

	public static implicit operator DoublePositive(double value) => new DoublePositive(value);

	public static implicit operator double(DoublePositive value) => value._value;

	public override string ToString() => $"{_value}";
}

using System.Text;

namespace Landeno.PhotometrySuite.Core.DataInterface;

/// <summary>
/// Represents the number of decimals.
/// </summary>
public class Digits
{
    /// <summary>
    /// A negative value means automatic, and the parameterless constructor uses -1.
    /// </summary>
    private int _digits;

    /// <summary>
    /// Initializes a new instance of the <see cref="Digits"/> class.
    /// </summary>
    public Digits() : this(-1) { }

    /// <summary>
    /// Initializes a new instance of the <see cref="Digits"/> class.
    /// </summary>
    /// <param name="digits">The digits.</param>
    public Digits(int digits)
    {
        _digits = digits;
        // This flag is set only here. CalculateDigits changes the count but leaves the flag
        // unchanged.
        AutomatedDigitsCalculationActivated = _digits < 0;
    }

    /// <summary>
    /// Gets a value indicating whether [automated digits calculation activated].
    /// </summary>
    /// <value><c>true</c> if [automated digits calculation activated]; otherwise, <c>false</c>.</value>
    public bool AutomatedDigitsCalculationActivated { get; }

    public static implicit operator string(Digits d) => d.ToString();

    public static explicit operator Digits(int b) => new(b);

    /// <summary>
    /// Calculates the number of displayed digits.
    /// </summary>
    /// <param name="value">The value.</param>
    public void CalculateDigits(double value)
    {
        // Example: 9.5 gives 2 decimals, and 10 or 12 gives 0.
        _digits = value < 10d ? 2 : 0;
    }

    /// <summary>
    /// Converts this number format to its pendant as string.
    /// </summary>
    /// <returns>System.String.</returns>
    public override string ToString()
    {
        // Braces are passed in as arguments because literal braces in a format string would be
        // read as format items. For 2 digits the result is "{0:0.00}", and for 0 or a negative
        // count it is "{0:0.}".
        var format = new StringBuilder();
        format.Append("{0}0:0.");
        for (var i = 0; i < _digits; i++)
        {
            format.Append("0");
        }

        format.Append("{1}");

        return string.Format(format.ToString(), "{", "}");
    }
}

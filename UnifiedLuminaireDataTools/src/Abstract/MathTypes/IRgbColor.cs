namespace UnifiedLuminaireDataTools.Abstract.MathTypes;

using Common;

/// <summary>
/// Storage container for RGBA-Colors.
/// </summary>
public interface IRgbColor : IItem
{
    /// <summary>
    /// Gets or sets the alpha channel of the RGBA-color.
    /// </summary>
    /// <value>
    /// The alpha portion of the RGBA-color.
    /// </value>
    double Alpha { get; set; }

    /// <summary>
    /// Gets or sets the alpha channel of the RGBA-color as integer value.
    /// </summary>
    /// <value>
    /// The alpha portion of the RGBA-color.
    /// </value>
    int AlphaInt { get; set; }

    /// <summary>
    /// Gets or sets the red channel of the RGBA-color.
    /// </summary>
    /// <value>
    /// The red portion of the RGBA-color.
    /// </value>
    double Red { get; set; }

    /// <summary>
    /// Gets or sets the red channel of the RGBA-color as integer value.
    /// </summary>
    /// <value>
    /// The red portion of the RGBA-color.
    /// </value>
    int RedInt { get; set; }

    /// <summary>
    /// Gets or sets the green channel of the RGBA-color.
    /// </summary>
    /// <value>
    /// The green portion of the RGBA-color.
    /// </value>
    double Green { get; set; }

    /// <summary>
    /// Gets or sets the green channel of the RGBA-color as integer value.
    /// </summary>
    /// <value>
    /// The green portion of the RGBA-color.
    /// </value>
    int GreenInt { get; set; }

    /// <summary>
    /// Gets or sets the blue channel of the RGBA-color.
    /// </summary>
    /// <value>
    /// The blue portion of the RGBA-color.
    /// </value>
    double Blue { get; set; }

    /// <summary>
    /// Gets or sets the blue channel of the RGBA-color as integer value.
    /// </summary>
    /// <value>
    /// The blue portion of the RGBA-color.
    /// </value>
    int BlueInt { get; set; }

    /// <summary>
    /// Converts the RGBA-color to <code>Int32</code>.
    /// </summary>
    /// <returns>
    /// A value that represents the RGBA-color as <code>Int32</code>.
    /// </returns>
    /// <remarks>
    /// The value of each channel must be between 0 and 255 and stored in the <code>Alpha</code>-, <code>Red</code>-, <code>Green</code>-, <code>Blue</code>-channel.
    /// </remarks>
    int ToInt32();

    /// <summary>
    /// Converts <code>Int32</code> to RGBA-color.
    /// </summary>
    /// <param name="colorRef">The <code>Int32</code> color reference.</param>
    /// <remarks>
    /// The encoding of <code>colorRef</code> is equivalent to <code>0x00XXRRGG</code> with <code>X</code> the alpha-channel, <code>R</code> the red-, <code>G</code> the green- and <code>B</code> the blue-channel. The value of each channel in <code>colorRef</code> between 0 and 255.
    /// </remarks>
    void Load(int colorRef);
}

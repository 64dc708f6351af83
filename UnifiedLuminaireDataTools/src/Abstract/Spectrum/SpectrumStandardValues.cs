namespace UnifiedLuminaireDataTools.Abstract.Spectrum;

/// <summary>
/// Contains standard values for spectrum.
/// </summary>
public static class SpectrumStandardValues
{
    /// <summary>
    /// Count of standard values.
    /// </summary>
    public const int ValueCount = 81;

    /// <summary>
    /// First wave-length in nm.
    /// </summary>
    public const int ValueFirst = 380;

    /// <summary>
    /// Last wave-length in nm.
    /// </summary>
    public const int ValueLast = 780;

    /// <summary>
    /// Wave-length step in nm.
    /// </summary>
    public const int ValuesStep = 5;
}

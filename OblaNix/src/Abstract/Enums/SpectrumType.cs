namespace OblaNix.Abstract.Enums
{
    /// <summary>
    /// This enum contains the different types of spectrums
    /// </summary>
    public enum SpectrumType
    {
        /// <summary>
        /// A generic spectrum
        /// </summary>
        GenericSpectrum,

        /// <summary>
        /// A spectrum for a emission
        /// </summary>
        EmissionSpectrum,

        /// <summary>
        /// A spectrum for black body radiation
        /// </summary>
        BlackBodySpectrum,

        /// <summary>
        /// A spectrum that has modifying properties
        /// </summary>
        ModifyingSpectrum
    }
}

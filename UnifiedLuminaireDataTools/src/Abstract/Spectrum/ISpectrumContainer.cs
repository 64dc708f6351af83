namespace UnifiedLuminaireDataTools.Abstract.Spectrum
{
    using Common;

    /// <summary>
    /// Handles binary data container for laser light output properties conversion.
    /// </summary>
    public interface ISpectrumContainer : IItem
    {
        /// <summary>
        /// Gets or sets the color temperature.
        /// </summary>
        /// <value>
        /// The color temperature [K].
        /// </value>
        double ColorTemperature { get; set; }

        /// <summary>
        /// Gets or sets the spectrum type.
        /// </summary>
        /// <value>
        /// The spectrum type.
        /// </value>
        SpectrumType Type { get; set; }

        /// <summary>
        /// Gets or sets the spectrum data.
        /// </summary>
        /// <value>
        /// The spectrum data.
        /// </value>
        ISpectrumData Data { get; set; }

        /// <summary>
        /// Sets the state of the container so that data can be entered by <see cref="EnterData"/>.
        /// </summary>
        void BeginEnterData();

        /// <summary>
        /// Defines the spectral sample points.
        /// </summary>
        /// <param name="frequency">The frequency [THz].</param>
        /// <param name="intensity">The intensity.</param>
        void EnterData(double frequency, double intensity);

        /// <summary>
        /// Sets the state of the container so that no more data can be entered.
        /// </summary>
        void FinishEnterData();
    }
}

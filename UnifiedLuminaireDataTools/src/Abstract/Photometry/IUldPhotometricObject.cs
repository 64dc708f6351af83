namespace UnifiedLuminaireDataTools.Abstract.Photometry
{
    using LightEmittingObj;
    using Common;

    /// <summary>
    /// Info section <code>[PHOTOMETRY]</code> and contains information on the luminaire light distribution (measurement tilt, interpolation types, symmetry, and intensity and/or luminance).
    /// </summary>
    public interface IUldPhotometricObject : IUldItem, IContainer, ILightDistribution
    {
        /// <summary>
        /// Gets or sets a value indicating the measurement tilt angle: 0 for C0, 90 for C90.
        /// </summary>
        /// <value>The measurement tilt angle.</value>
        double MeasureTilt { get; set; }

        /// <summary>
        /// Gets or sets the correction factor.
        /// </summary>
        /// <value>For example, the ratio of the actual lamp's flux to the luminaire's flux if the actual lamp's flux is known.</value>
        double CorrectionFactor { get; set; }

        /// <summary>
        /// Gets or sets a value indicating the efficiency value of light emission below the luminaire's horizontal plane. 
        /// </summary>
        /// <value>The efficiency.</value>
        double EtaBelow { get; set; }

        /// <summary>
        /// Gets or sets a value indicating the efficiency value of light emission above the luminaire's horizontal plane. 
        /// </summary>
        /// <value>The efficiency.</value>
        double EtaAbove { get; set; }

        /// <summary>
        /// Gets or sets a value indicating the efficiency value of light emission below and above the luminaire's horizontal plane. 
        /// </summary>
        /// <value>The efficiency.</value>
        double Eta { get; set; }

        /// <summary>
        /// Gets or sets the URL with the IES photometric file to download.
        /// </summary>
        /// <value>The URL.</value>
        /// <remarks>
        /// Format is <code>#U“http://photometry.example/somedir/iestestfile.ies</code>
        /// </remarks>
        string Url { get; set; }

        /// <summary>
        /// Gets or sets the name from the lamp measurement agency.
        /// </summary>
        /// <value>
        /// Laboratory report number
        /// </value>
        /// <remarks>
        /// Format is <code>TESTNAME CODE 1969A 03-2007</code>
        /// </remarks>
        string MeasureProtocol { get; set; }

        /// <summary>
        /// Gets or sets the name of the luminaire.
        /// </summary>
        /// <value>
        /// The name.
        /// </value>
        string Name { get; set; }

        /// <summary>
        /// Gets or sets the manufacturer of the luminaire.
        /// </summary>
        /// <value>
        /// The manufacturer.
        /// </value>
        string Manufacturer { get; set; }

        /// <summary>
        /// Gets or sets the direct light emission ratios.
        /// </summary>
        /// <value>
        /// The direct ratios.
        /// </value>
        double[] DirectRatios { get; set; }

        /// <summary>
        /// Gets or sets the half value angles.
        /// </summary>
        /// <value>
        /// The half value angles.
        /// </value>
        double[] HalfValueAngles { get; set; }

        /// <summary>
        /// Gets the light emitting part.
        /// </summary>
        /// <value>
        /// The light emitting part.
        /// </value>
        IUldLightEmittingObject UldLightEmittingObject { get; set; }
    }
}

namespace UnifiedLuminaireDataTools.Abstract.Photometry
{
    /// <summary>
    /// Stores information regarding measurement intervals and symmetry, and the luminous intensity (spectrum candela values) / radiation intensity (spectral intensity spectrum) distributions for primaries, C-Planes and G-Angles.
    /// </summary>
    public interface ILightDistribution
    {
        /// <summary>
        /// Gets or sets the C-Planes.
        /// </summary>
        /// <value>
        /// An array of double with measured C-Plane.
        /// </value>
        double[] CAngles { get; set; }

        /// <summary>
        /// Gets or sets the G-Angles.
        /// </summary>
        /// <value>
        /// An array of double with measured G-Angel.
        /// </value>
        double[] GAngles { get; set; }

        /// <summary>
        /// Gets or sets the intensity values.
        /// </summary>
        /// <value>
        ///  An 2D array with the size <code>nc * ng</code>. The candela values.
        /// </value>
        /// <remarks>
        /// The first index is the index of the C-Plane and the second index is the index of the G-Angle. Mn value is <code>ng</code> = <code>IntensityValues[Cplane][0]</code>.
        /// </remarks>
        double[] IntensityValues { get; set; }

        /// <summary>
        /// Gets or sets the luminous intensity cutoff angle below the nadir.
        /// </summary>
        /// <value>
        /// The value in radiant from downlight. Range is <code>some where between 85° and 90°</code>.
        /// </value>
        double CutoffBelow { get; set; }

        /// <summary>
        /// Gets or sets the luminous intensity cutoff angle above the nadir.
        /// </summary>
        /// <value>
        /// The value in radiant from uplight. Range is <code>some where between 95° and 110°</code>.
        /// </value>
        double CutoffAbove { get; set; }

        /// <summary>
        /// Gets or sets the increment between two neighbour measured G-Angles.
        /// </summary>
        /// <value>
        /// The increment between 0 and π.
        /// </value>
        double GIncrement { get; set; }

        /// <summary>
        /// Gets or sets the increment between two neighbour measured C-Planes.
        /// </summary>
        /// <value>
        /// The increment between 0 and 2π.
        /// </value>
        double CIncrement { get; set; }

        /// <summary>
        /// Gets the index of the C-Angle 90°.
        /// </summary>
        /// <value>
        /// The index of the C-Plane 90°.
        /// </value>
        int C90Index { get; set; }

        /// <summary>
        /// Gets the index of the C-Angle 180°.
        /// </summary>
        /// <value>
        /// The index of the C-Plane 180°.
        /// </value>
        int C180Index { get; set; }

        /// <summary>
        /// Gets the index of the C-Angle 270°.
        /// </summary>
        /// <value>
        /// The index of the C-Plane 270°.
        /// </value>
        int C270Index { get; set; }

        /// <summary>
        /// Gets or sets the luminous intensity symmetry type.
        /// </summary>
        /// <value>
        /// The type of the symmetry.
        /// </value>
        LdtSymmetry Symmetry { get; set; }

        /// <summary>
        /// Gets the maximum luminous intensity.
        /// </summary>
        /// <value>
        /// The maximum luminous intensity [cd].
        /// </value>
        double IMax { get; set; }

        /// <summary>
        /// Gets the C plane of maximum luminous intensity.
        /// </summary>
        /// <value>
        /// The C-Plane of the maximum luminous intensity.
        /// </value>
        double CIMax { get; set; }

        /// <summary>
        /// Gets the G-Angle of maximum luminous intensity.
        /// </summary>
        /// <value>
        /// The G-Angle of the maximum luminous intensity.
        /// </value>
        double GIMax { get; set; }

        /// <summary>
        /// Gets or sets the luminance values.
        /// </summary>
        /// <value>
        ///  An 2D array with the size <code>nc * ng</code>. The luminance values.
        /// </value>
        /// <remarks>
        /// The first index is the index of the C-Plane and the second index is the index of the G-Angle. Mn value is <code>ng</code> = <code>LuminanceValues[Cplane][0]</code>.
        /// </remarks>
        double[] LuminanceValues { get; set; }

        /// <summary>
        /// Gets or sets the maximum luminance value.
        /// </summary>
        /// <value>
        /// The maximum luminance value [cd/qm].
        /// </value>
        double LuminanceMax { get; set; }

        /// <summary>
        /// Gets or sets the C-Angle position of maximum luminance value.
        /// </summary>
        /// <value>
        /// The C-Angle position of maximum luminance value.
        /// </value>
        double CLuminanceMax { get; set; }

        /// <summary>
        /// Gets or sets the G-Angle position of maximum luminance value.
        /// </summary>
        /// <value>
        /// The G-Angle position of maximum luminance value.
        /// </value>
        double GLuminanceMax { get; set; }

        /// <summary>
        /// Calculates the luminous intensity dependent parameters.
        /// </summary>
        void CalculateIntensitiesDependentParameters();

        /// <summary>
        /// Calculates the luminance dependent parameters.
        /// </summary>
        void CalculateLuminanceDependentParameters();
    }
}

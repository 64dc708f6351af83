namespace UnifiedLuminaireDataTools.Abstract.Photometry
{
    /// <summary>
    /// Type of interpolation for light distribution.
    /// </summary>
    public enum InterpolationType
    {
        /// <summary>
        /// Linear interpolation.
        /// </summary>
        Linear = 0,
        /// <summary>
        /// Quadratic interpolation.
        /// </summary>
        Quadratic = 1
    }
}

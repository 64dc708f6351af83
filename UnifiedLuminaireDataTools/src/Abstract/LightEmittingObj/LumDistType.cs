namespace UnifiedLuminaireDataTools.Abstract.LightEmittingObj
{
    /// <summary>
    /// Light distribution type (direction of light emission) as indicated in LMK file.
    /// </summary>
    public enum LumDistType
    {
        /// <summary>
        /// No light
        /// </summary>
        None = 0,
        /// <summary>
        /// Direct light
        /// </summary>
        Direct = 1,
        /// <summary>
        /// Indirect light
        /// </summary>
        Indirect = 2,
        /// <summary>
        /// Direct and indirect light
        /// </summary>
        DirectIndirect = 4,
        /// <summary>
        /// Spotlight
        /// </summary>
        Spot = 8,
        /// <summary>
        /// Floodlight
        /// </summary>
        Floodlight = 16
    }
}

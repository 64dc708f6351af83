namespace UnifiedLuminaireDataTools.Abstract.Photometry
{
    /// <summary>
    /// Luminous intensity symmetry types.
    /// </summary>
    public enum LdtSymmetry
    {
        /// <summary>
        /// No symmetry.
        /// </summary>
        None = 0,
        /// <summary>
        /// Rotation symmetry.
        /// </summary>
        Rotation = 1,
        /// <summary>
        /// Plane symmetry for C0C180
        /// </summary>
        C0C180 = 2,
        /// <summary>
        /// Plane symmetry for C90C270
        /// </summary>
        C90C270 = 3,
        /// <summary>
        /// Quadrant symmetry.
        /// </summary>
        C0C90 = 4
    }
}

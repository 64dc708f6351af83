namespace UnifiedLuminaireDataTools.Abstract.Mountings
{
    using Common;
    /// <summary>
    /// Defines a container for the mounting parameters.
    /// </summary>
    /// <seealso cref="IItemExtended" />
    public interface IMountingParameterContainer : IItemExtended
    {
        /// <summary>
        /// Gets or sets the default distance between the luminaires.
        /// </summary>
        /// <value>
        /// The default distance.
        /// </value>
        double DefaultDistance { get; set; }
        /// <summary>
        /// Gets or sets the default mounting height.
        /// </summary>
        /// <value>
        /// The default mounting height.
        /// </value>
        double DefaultMountingHeight { get; set; }
    }
}

namespace UnifiedLuminaireDataTools.Abstract.Sld
{
    using Common;
    /// <summary>
    /// The version container of the software application.
    /// </summary>
    public interface ISldVersion : IItem
    {
        /// <summary>
        /// Gets or sets the Major release.
        /// </summary>
        /// <value>
        /// The major release.
        /// </value>
        ushort Major { get; set; }
        /// <summary>
        /// Gets or sets the Minor release.
        /// </summary>
        /// <value>
        /// The Minor release.
        /// </value>
        ushort Minor { get; set; }
        /// <summary>
        /// Gets or sets the Build release.
        /// </summary>
        /// <value>
        /// The Build release.
        /// </value>
        ushort Build { get; set; }
        /// <summary>
        /// Gets or sets the Patch release.
        /// </summary>
        /// <value>
        /// The patch release.
        /// </value>
        ushort Patch { get; set; }
    }
}

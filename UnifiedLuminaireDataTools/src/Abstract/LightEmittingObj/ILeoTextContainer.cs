namespace UnifiedLuminaireDataTools.Abstract.LightEmittingObj
{
    using Common;

    /// <summary>
    /// Defines a container for text within an LEARN file luminaire definition.
    /// Keys and references are defined in the <code>LEARN</code> class as static <code>String</code> members.
    /// </summary>
    public interface ILeoTextContainer : IItem
    {
        /// <summary>
        /// Gets or sets the presentation name of the LEARN data section.
        /// </summary>
        /// <value>
        /// The presentation name of the LEARN data section.
        /// </value>
        public string DisplayName { get; set; }
    }
}

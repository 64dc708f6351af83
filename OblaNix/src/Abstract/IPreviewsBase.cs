namespace OblaNix.Abstract
{
    using global::System.Collections.Generic;
    using OblaNix.Abstract.Previews;

    /// <summary>
    /// Interface for containers holding previews
    /// </summary>
    public interface IPreviewsBase
    {
        /// <summary>
        /// Gets or sets the previews.
        /// </summary>
        /// <value>
        /// The previews.
        /// </value>
        IList<IPreview> Previews { get; set; }
    }
}

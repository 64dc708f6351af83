namespace UnifiedLuminaireDataTools.Abstract.Sld
{
    using System;
    using System.Collections.Generic;
    using Common;
    /// <summary>
    /// Info section <code>(SLD)</code> and common parameters applicable to all <code>(ULD)</code> products.
    /// </summary>
    /// <remarks>
    /// Sections with <code>(SLD)</code> are deprecated.
    /// </remarks>
    public interface ISldProduct : IContainer, IProduct
    {
        /// <summary>
        /// Gets or sets the class identifier (CLSID).
        /// </summary>
        /// <value>
        /// The identifier.
        /// </value>
        Guid Clsid { get; set; }
        /// <summary>
        /// Gets list of single products enclosed in this container.
        /// </summary>
        /// <value>
        /// The list.
        /// </value>
        List<IUldProduct> Products { get; }
        /// <summary>
        /// Gets or sets the version of the software application.
        /// </summary>
        /// <value>
        /// The version.
        /// </value>
        ISldVersion Version { get; set; }
        /// <summary>
        /// Gets or sets p-series attributes of cross-referenced p-number.
        /// </summary>
        /// <value>
        /// The attributes.
        /// </value>
        ISldAttributes Attributes { get; set; }
        /// <summary>
        /// Gets list of all IDC operations.
        /// </summary>
        /// <value>
        /// The operations.
        /// </value>
        List<ISldOperation> Operations { get; }
    }
}

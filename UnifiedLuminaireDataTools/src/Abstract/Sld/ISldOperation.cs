namespace UnifiedLuminaireDataTools.Abstract.Sld
{
    using Common;
    /// <summary>
    /// Interface with informations about sld-operation.
    /// </summary>
    public interface ISldOperation : IItem
    {
        /// <summary>
        /// Gets or sets the container instance of this instance .
        /// </summary>
        /// <value>
        /// The container instance of this instance .
        /// </value>
        ISldProduct Parent { get; set; }
        /// <summary>
        /// Gets or sets a cross-reference to <code>X_ARTNO</code> <code>[PRODUCT]</code>.
        /// </summary>
        /// <value>
        /// The <code>[PRODUCT]</code> identifier of the product is being added or updated.
        /// </value>
        int ArticleId { get; set; }
        /// <summary>
        /// Gets or sets the type of the sld operation.
        /// </summary>
        /// <value>
        /// The operation type.
        /// </value>
        SldOperationType OperationType { get; set; }
        /// <summary>
        /// Gets or sets the status of the sld operation.
        /// </summary>
        /// <value>
        /// The operation status.
        /// </value>
        SldOperationStatus OperationStatus { get; set; }
    }
}

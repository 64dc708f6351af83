namespace UnifiedLuminaireDataTools.Abstract.Sld
{
    /// <summary>
    /// The type of the <code>IDC</code> operation.
    /// </summary>
    public enum SldOperationType
    {
        /// <summary>
        /// The undefined operation (invalid).
        /// </summary>
        Undefined,
        /// <summary>
        /// The add-if-newer operation.
        /// </summary>
        AddIfNewer,
        /// <summary>
        /// The add-always operation.
        /// </summary>
        AddAlways,
        /// <summary>
        /// The remove operation.
        /// </summary>
        Remove
    }
}

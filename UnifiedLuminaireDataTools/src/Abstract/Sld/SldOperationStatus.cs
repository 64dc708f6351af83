namespace UnifiedLuminaireDataTools.Abstract.Sld
{
    /// <summary>
    /// The <code>IDC</code> operation status.
    /// </summary>
    public enum SldOperationStatus
    {
        /// <summary>
        /// The undefined state.
        /// </summary>
        Undefined = 0,
        /// <summary>
        /// The state after export from the software application.
        /// </summary>
        New = 1,
        /// <summary>
        /// The success added state (after a add idc operation).
        /// </summary>
        SuccessAdded = 2,
        /// <summary>
        /// The success replaced state (after a add-if-newer operation).
        /// </summary>
        SuccessReplaced = 3,
        /// <summary>
        /// The success not replaced state (after a failed add-if-newer operation).
        /// </summary>
        SuccessNotReplaced = 4,
        /// <summary>
        /// The success removed state (after a remove operation).
        /// </summary>
        SuccessRemoved = 5,
        /// <summary>
        /// The failure state (after a failed operation).
        /// </summary>
        Failure = 6
    }
}

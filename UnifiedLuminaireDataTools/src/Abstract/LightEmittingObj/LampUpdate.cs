namespace UnifiedLuminaireDataTools.Abstract.LightEmittingObj
{
    /// <summary>
    /// LEO lamp update options.
    /// </summary>
    public enum LampUpdate
    {
        /// <summary>
        /// The undefined value.
        /// </summary>
        Undefined = -1,
        /// <summary>
        /// No lamp updates.
        /// </summary>
        NoUpdate = 0,
        /// <summary>
        /// Lamp(s) added.
        /// </summary>
        Add = 1,
        /// <summary>
        /// Lamp(s) removed.
        /// </summary>
        Remove = 2,
        /// <summary>
        /// Lamp(s) changed.
        /// </summary>
        Replace = 3
    }
}

namespace UnifiedLuminaireDataTools.Abstract.LightEmittingObj
{
    using System;

    /// <summary>
    /// LDT file missing value information.
    /// </summary>
    [Flags]
    public enum MissingValues
    {
        /// <summary>
        /// No missing value.
        /// </summary>
        None = 1 << 0,
        /// <summary>
        /// Lamp flux only given in photometric file.
        /// </summary>
        Lamp = 1 << 1,
        /// <summary>
        /// Luminaire geometry missing.
        /// </summary>
        SizeGeometry = 1 << 2,
        /// <summary>
        /// Luminaire size missing.
        /// </summary>
        SizeLeo = 1 << 3,
        /// <summary>
        /// Luminaire flux missing.
        /// </summary>
        Flux = 1 << 4,
        /// <summary>
        /// Data item missing.
        /// </summary>
        DataItem = 1 << 5,
        /// <summary>
        /// Product missing.
        /// </summary>
        Product = 1 << 6,
    }
}

namespace OblaNix.Abstract.LEO
{
    using OblaNix.Abstract.Enums;
    using OblaNix.Abstract.System;
    using OblaNix.Impl.MathTypes;

    /// <summary>
    /// Interface for all LEOs
    /// </summary>
    public interface ILightEmittingObject
    {
        /// <summary>
        /// Gets the parent TALSALIO.
        /// </summary>
        /// <value>
        /// The parent.
        /// </value>
        IM3dDescr Parent { get; }

        /// <summary>
        /// Gets the transformation.
        /// </summary>
        /// <value>
        /// The transformation.
        /// </value>
        Transformation Transformation { get; }

        /// <summary>
        /// Gets or sets the shape2 d.
        /// </summary>
        /// <value>
        /// The shape2 d.
        /// </value>
        Shape2D Shape2D { get; set; }
        
        /// <summary>
        /// Gets or sets the name of the LEO.
        /// </summary>
        /// <value>
        /// The name of the LEO.
        /// </value>
        string Name { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether [use rotation in talsalio].
        /// </summary>
        /// <value>
        ///   <c>true</c> if [use rotation in talsalio]; otherwise, <c>false</c>.
        /// </value>
        bool UseRotationInTALSALIO { get; set; }

        /// <summary>
        /// Read a LEO.
        /// </summary>
        /// <param name="reader">The reader.</param>
        /// <param name="version">The version.</param>
        void Read(IBinaryReader reader, int version);

        /// <summary>
        /// Converts a LEO to a byte array.
        /// </summary>
        /// <param name="writer">The writer to write the raw bytes to.</param>
        void Write(IBinaryWriter writer);
    }
}

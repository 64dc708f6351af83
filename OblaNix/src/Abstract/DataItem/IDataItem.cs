namespace OblaNix.Abstract.DataItem
{
	using global::System.Collections.Generic;
	using OblaNix.Abstract.LEO;
	using OblaNix.Abstract.System;
	using OblaNix.Impl.MathTypes;

	/// <summary>
	/// Base interface for all data items
	/// </summary>
	public interface IDataItem
	{
		/// <summary>
		/// Gets or sets the size.
		/// </summary>
		/// <value>
		/// The size in meters.
		/// </value>
		Vector3D Size { get; set; }

        /// <summary>
        /// Gets or sets the light emitting objects.
        /// </summary>
        IList<ILightEmittingObject> Leos { get; set; }

        /// <summary>
        /// Read file data.
        /// </summary>
        /// <param name="reader">The reader.</param>
        /// <param name="version">The version.</param>
        /// <param name="parent">The parent.</param>
        void Read(IBinaryReader reader, int version, OblaNix.Abstract.IM3dDescr parent);

        /// <summary>
        /// Converts the DataItem to a byte array
        /// </summary>
        /// <param name="writer">The writer to write the raw bytes to.</param>
        void Write(IBinaryWriter writer);
    }
}

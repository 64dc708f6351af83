namespace OblaNix.Abstract.MathTypes
{
	using OblaNix.Abstract.System;
	using OblaNix.Impl.MathTypes;

	/// <summary>
	/// Interface for the representation of a transformation of a data item
	/// </summary>
	public interface ITransformation
	{
		/// <summary>
		/// Gets or sets the size.
		/// </summary>
		/// <value>
		/// The size as a <see cref="Vector3D"/>.
		/// </value>
		Vector3D Size { get; set; }

		/// <summary>
		/// Gets or sets the position.
		/// </summary>
		/// <value>
		/// The position as a <see cref="Vector3D"/>.
		/// </value>
		Vector3D Position { get; set; }

		/// <summary>
		/// Gets or sets the rotation.
		/// </summary>
		/// <value>
		/// The rotation as a <see cref="Vector3D"/>.
		/// </value>
		Vector3D Rotation { get; set; }

        /// <summary>
        /// Reads a <see cref="Transformation"/> instance from the <see cref="IBinaryReader"/> instance.
        /// </summary>
        /// <param name="reader">The reader.</param>
        void Read(IBinaryReader reader);

        /// <summary>
        /// Converts the given <see cref="Transformation"/> to a byte array.
        /// </summary>
        /// <param name="writer">The writer.</param>
        void Write(IBinaryWriter writer);
    }
}

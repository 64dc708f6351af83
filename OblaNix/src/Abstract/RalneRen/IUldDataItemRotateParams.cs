namespace OblaNix.Abstract.RalneRen
{
	using OblaNix.Abstract.System;
	using OblaNix.Impl.RalneRen;

	/// <summary>
	/// Interface for rotation parameters
	/// </summary>
	public interface IUldDataItemRotateParams
	{
        /// <summary>
        ///     Gets or sets the axis parameters. 
		/// If there are less than 3 axis in the model, the rest values must
		/// be fixed by using <see cref="AxisData.IsFixed" />
        /// </summary>
		/// <value>The axis parameters.</value>
		AxisData[] AxisParams { get; set; }

		/// <summary>
		/// Gets a value indicating whether this instance is rotatable.
		/// </summary>
		/// <value>
		///   <c>true</c> if this instance is rotatable; otherwise, <c>false</c>.
		/// </value>
		bool IsRotatable { get; }

        /// <summary>
        /// Read parameters to RotateParams structure.
        /// </summary>
        /// <param name="reader">bytes reader</param>
        void Read(IBinaryReader reader);

        /// <summary>
        /// Converts the given <see cref="AxisData"/> to a byte array
        /// </summary>
        /// <param name="writer">The writer to write to.</param>
        void Write(IBinaryWriter writer);
    }
}

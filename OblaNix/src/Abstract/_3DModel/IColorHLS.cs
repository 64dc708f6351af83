namespace OblaNix.Abstract._3DModel
{
	using OblaNix.Abstract.System;

	/// <summary>
	/// Interface for a HLS color
	/// </summary>
	public interface IColorHLS
	{
		/// <summary>
		/// Gets or sets the major version.
		/// </summary>
		/// <value>
		/// The major version.
		/// </value>
		ushort Major { get; set; }

		/// <summary>
		/// Gets or sets the minor version.
		/// </summary>
		/// <value>
		/// The minor version.
		/// </value>
		ushort Minor { get; set; }

		/// <summary>
		/// Gets or sets a value indicating whether this <see cref="ColorHLS"/> is dummy.
		/// </summary>
		/// <value>
		///   <c>true</c> if dummy; otherwise, <c>false</c>.
		/// </value>
		bool Dummy { get; set; }

		/// <summary>
		/// Gets or sets the hue value of the parsed HLS color.
		/// </summary>
		/// <value>
		/// The hue value in the range [0.0, 360.0]
		/// </value>
		double Hue { get; set; }

		/// <summary>
		/// Gets or sets the lightness of the parsed HLS color.
		/// </summary>
		/// <value>
		/// The lightness value in the range [0.0, 100.0].
		/// </value>
		double Lightness { get; set; }

		/// <summary>
		/// Gets or sets the saturation of the parsed HLS color.
		/// </summary>
		/// <value>
		/// The saturation value in the range [0.0, 100.0].
		/// </value>
		double Saturation { get; set; }

        /// <summary>
        /// Reads the specified reader.
        /// </summary>
        /// <param name="reader">The reader.</param>
        void Read(IBinaryReader reader);

        /// <summary>
        /// Writes the specified writer.
        /// </summary>
        /// <param name="writer">The writer.</param>
        void Write(IBinaryWriter writer);

        /// <summary>
        /// Converts RGB color space to HLS color space.
        /// </summary>
        void RGBtoHLS();
	}
}

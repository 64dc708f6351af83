namespace OblaNix.Abstract._3DModel
{
	using global::System.IO;
	using OblaNix.Abstract.System;

	/// <summary>
	/// A interface for a parsed 3D color
	/// </summary>
	public interface IColor3D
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
		/// Gets or sets the red color value in the range
		/// [0.0, 255.0]
		/// </summary>
		/// <value>
		/// The red color value.
		/// </value>
		double Red { get; set; }

		/// <summary>
		/// Gets or sets the green color value in the range
		/// [0.0, 255.0]
		/// </summary>
		/// <value>
		/// The green color value.
		/// </value>
		double Green { get; set; }
		
		/// <summary>
		/// Gets or sets the blue color value in the range
		/// [0.0, 255.0]
		/// </summary>
		/// <value>
		/// The blue color value.
		/// </value>
		double Blue { get; set; }

		/// <summary>
		/// Loads the specified reader.
		/// </summary>
		/// <param name="reader">The reader.</param>
		void Load(IBinaryReader reader);

		/// <summary>
		/// Writes the specified writer.
		/// </summary>
		/// <param name="writer">The writer.</param>
		void Write(IBinaryWriter writer);

		/// <summary>
		/// Gets the bytes.
		/// </summary>
		/// <returns>A 4 byte RGBA representation of this color</returns>
		uint ToUInt32();

        /// <summary>
        /// Converts HLS color space to RGB color space.
        /// </summary>
        void HLStoRGB();
    }
}

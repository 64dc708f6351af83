namespace OblaNix.Abstract.Textures
{
    using global::System;
    using OblaNix.Abstract.Enums;
    using OblaNix.Abstract.System;
    using OblaNix.Impl.Textures;

    /// <summary>
    /// Common properties for a texture
    /// </summary>
    public interface ITextureData
    {
        /// <summary>
        /// Gets or sets the albedo.
        /// </summary>
        /// <value>
        /// The albedo.
        /// </value>
        int Rho { get; set; }

        /// <summary>
        /// Gets or sets the color of the base.
        /// </summary>
        /// <value>
        /// The color of the base = sRGB.
        /// </value>
        uint BaseColor { get; set; }

        /// <summary>
        /// Gets or sets the length.
        /// </summary>
        /// <value>
        /// The length.
        /// </value>
        double Length { get; set; }

        /// <summary>
        /// Gets or sets the width.
        /// </summary>
        /// <value>
        /// The width.
        /// </value>
        double Width { get; set; }

        /// <summary>
        /// Gets or sets the rotation.
        /// </summary>
        /// <value>
        /// The rotation.
        /// </value>
        double Rotation { get; set; }


        /// <summary>
        /// Gets or sets the name of the texture.
        /// </summary>
        /// <value>
        /// The name.
        /// </value>
        string Name { get; set; }

        /// <summary>
        /// Gets or sets the texture identifier.
        /// </summary>
        /// <value>
        /// The texture identifier.
        /// </value>
        Guid TextureId { get; set; }

        /// <summary>
        /// Gets or sets the transparency.
        /// </summary>
        /// <value>
        /// The transparency.
        /// </value>
        int Transparency { get; set; }

        /// <summary>
        /// Gets or sets the reflection.
        /// </summary>
        /// <value>
        /// The reflection.
        /// </value>
        int Reflection { get; set; }

        /// <summary>
        /// Gets or sets the roughness.
        /// </summary>
        /// <value>
        /// The roughness.
        /// </value>
        int Roughness { get; set; }

        /// <summary>
        /// Gets or sets the material family.
        /// </summary>
        /// <value>
        /// The material family.
        /// </value>
        int MaterialFamily { get; set; }

        /// <summary>
        /// Gets or sets the spectrum.
        /// </summary>
        /// <value>
        /// The spectrum.
        /// </value>
        Spectrum Spectrum { get; set; }

        /// <summary>
        /// Gets or sets the type of the texture parameter.
        /// </summary>
        /// <value>
        /// The type of the texture parameter.
        /// </value>
        TextureParamType TextureParamType { get; set; }

        /// <summary>
        /// Reads all parameters from a Texture.
        /// </summary>
        /// <param name="reader">The reader.</param>
        /// <param name="version">The version.</param>
        void Read(IBinaryReader reader, ushort version);

        /// <summary>
        /// Writes all parameters to a byte array.
        /// </summary>
        /// <param name="writer">The writer to write the parameters to</param>
        void Write(IBinaryWriter writer);
    }
}

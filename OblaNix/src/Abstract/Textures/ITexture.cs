namespace OblaNix.Abstract.Textures
{
    using global::System.Collections.Generic;
    using OblaNix.Abstract.CompoundFile;
    using OblaNix.Abstract.Previews;

    /// <summary>
    /// Interface for a texture
    /// </summary>
    public interface ITexture
    {
        /// <summary>
        /// Gets the TALSALIO containing this texture
        /// </summary>
        IM3dDescr Parent { get; }

        /// <summary>
        /// Gets or sets the major version of a given texture
        /// </summary>
        /// <value>
        /// The version major.
        /// </value>
        ushort VersionMajor { get; set; }

        /// <summary>
        /// Gets or sets the minor version of a given texture
        /// </summary>
        /// <value>
        /// The version minor.
        /// </value>
        ushort VersionMinor { get; set; }

        /// <summary>
        /// Gets or sets the picture pixel data.
        /// </summary>
        /// <value>
        /// The picture.
        /// </value>
        byte[] Picture { get; set; }

        /// <summary>
        /// Gets or sets the texture parameters.
        /// </summary>
        /// <value>
        /// The parameters.
        /// </value>
        ITextureData Params { get; set; }

        /// <summary>
        /// Gets or sets the preview.
        /// </summary>
        /// <value>
        /// The preview.
        /// </value>
        IList<IPreview> Previews { get; set; }

        /// <summary>
        /// Loads a texture from a file
        /// </summary>
        /// <param name="filename">The filename.</param>
        void LoadFile(string filename);

        /// <summary>
        /// Saves a texture to a file
        /// </summary>
        /// <param name="filename">The filename.</param>
        void SaveFile(string filename);

        /// <summary>
        /// Imports the texture image file.
        /// </summary>
        /// <param name="filename">The file.</param>
        void ImportPicture(string filename);

        /// <summary>
        /// Imports a whole file
        /// </summary>
        /// <param name="filename">The filename.</param>
        void InitTextureIdAndName(string filename);

        /// <summary>
        /// Exports the texture image file.
        /// </summary>
        /// <param name="filename">The filename.</param>
        void ExportPicture(string filename);

        /// <summary>
        /// Saves the current state.
        /// </summary>
        /// <param name="storage">The storage.</param>
        void Save(ICFStorage storage);

        /// <summary>
        /// Loads a texture from a stream.
        /// </summary>
        /// <param name="storage">The stream containing the data.</param>
        void Load(ICFStorage storage);
    }
}

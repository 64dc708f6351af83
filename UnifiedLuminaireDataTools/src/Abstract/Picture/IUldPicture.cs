using UnifiedLuminaireDataTools.Abstract.Common;
namespace UnifiedLuminaireDataTools.Abstract.Picture
{
    /// <summary>
    /// Class for loading and saving of information contained in <code>[PICTURE]</code>.
    /// </summary>
    /// <remarks>
    /// Data section containing information about an accompanying picture.
    /// </remarks>
    public interface IUldPicture : IContainer
    {
        /// <summary>
        /// Gets or sets the data of the picture.
        /// </summary>
        /// <value>
        /// The container for data.
        /// </value>
        IBinaryDataContainer PictureData { get; set; }

        /// <summary>
        /// Gets or sets the URL.
        /// </summary>
        /// <value>
        /// The URL.
        /// </value>
        string Url { get; set; }

        /// <summary>
        /// Gets the size of the binary data.
        /// </summary>
        /// <value>
        /// The size of the data.
        /// </value>
        int Size { get; }

        /// <summary>
        /// Gets the format of the picture.
        /// </summary>
        /// <value>
        /// The picture format.
        /// </value>
        PictureFormat Format { get; }

        /// <summary>
        /// Exports a LDT file to a picture.
        /// </summary>
        /// <param name="filename">The name of the output file.</param>
        void ExportPicture(string filename);
    }
}

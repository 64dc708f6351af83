namespace UnifiedLuminaireDataTools.Abstract.Picture
{
    using Common;
    /// <summary>
    /// Defines a container for binary picture.
    /// </summary>
    /// <seealso cref="Common.IItem" />
    public interface IPictureContainerData : IItem
    {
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
    }
}

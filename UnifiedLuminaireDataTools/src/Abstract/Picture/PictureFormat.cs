namespace UnifiedLuminaireDataTools.Abstract.Picture
{
    /// <summary>
    /// The format of the binary stored picture.
    /// </summary>
    public enum PictureFormat
    {
        /// <summary>
        /// The format of the picture is unknown.
        /// </summary>
        Unknown,
        /// <summary>
        /// Bitmap image.
        /// </summary>
        BMP,
        /// <summary>
        /// Portable Network Graphics image.
        /// </summary>
        PNG,
        /// <summary>
        /// Joint Photographic Experts Group image.
        /// </summary>
        JPEG,
        /// <summary>
        /// Graphics Interchange Format image.
        /// </summary>
        GIF,
        /// <summary>
        /// Truvision Graphics Adapter image.
        /// </summary>
        TGA,
    }
}

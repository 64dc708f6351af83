namespace OblaNix.Abstract.Previews
{
    using global::System.IO;
    using OblaNix.Abstract.System;

    /// <summary>
    /// Interface for a code-based picture-reprsentation
    /// </summary>
    public interface IPreview
    {
        /// <summary>
        /// Gets or sets the parent of this preview (TALSALIO or M4D).
        /// </summary>
        /// <value>
        /// The parent.
        /// </value>
        IPreviewsBase Parent { get; set; }

        /// <summary>
        /// Gets the width and height of the given preview picture (picture is always a square).
        /// </summary>
        /// <value>
        /// The size.
        /// </value>
        int Size { get; set; }

        /// <summary>
        /// Gets the bytes of the bitmap
        /// </summary>
        /// <value>
        /// The picture.
        /// </value>
        byte[] Picture { get; set; }

        /// <summary>
        /// Reads the specified reader.
        /// </summary>
        /// <param name="reader">The reader.</param>
        /// <param name="size">The size.</param>
        /// <param name="parent">The parent.</param>
        void Read(IBinaryReader reader, int size, IPreviewsBase parent);

        /// <summary>
        /// Writes the specified writer.
        /// </summary>
        /// <param name="writer">The writer.</param>
        void Write(IBinaryWriter writer);

        /// <summary>
        /// Imports the picture
        /// </summary>
        /// <param name="filename">The filename.</param>
        void ImportFile(string filename);

        /// <summary>
        /// Exports the picture
        /// </summary>
        /// <param name="filename">The filename.</param>
        void ExportFile(string filename);
    }
}

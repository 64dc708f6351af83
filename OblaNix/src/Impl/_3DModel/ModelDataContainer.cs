namespace OblaNix.Impl._3DModel
{
    using global::System.IO;
    using global::System.Text;
    using OblaNix.Abstract._3DModel;
    using OblaNix.Abstract.Enums;
    using OblaNix.Abstract.System;
    using OblaNix.Constants;
    using OblaNix.Extensions;

    /// <summary>
    /// This datacontainer is used as a stream for a raw (3D) model file[3DS, Huddle, SAT] and does nothing else. So no color changes,
    /// or anything else. It just loads bytes and get strings, depending on what type it is.
    /// </summary>
    public class ModelDataContainer : IModelDataContainer
    {
        /// <summary>
        /// This field contains the raw model file as byte array
        /// </summary>
        private byte[] _data;

        /// <summary>
        /// Gets or sets the format of this model
        /// </summary>
        public GeometricFileType Format { get; private set; }

        /// <summary>
        /// Gets a datacontainer containing the parsed huddle geometry
        /// </summary>
        public IHuddleGeometry HuddleGeometry { get; }

        /// <summary>
        /// Gets the parsed text from a SAT file
        /// </summary>
        public string SatContent { get; private set; }

        /// <summary>
        /// Gets or sets the raw file
        /// </summary>
        internal byte[] Data
        {
            // The Format and Data pair stays consistent only because every write goes through the
            // setter below, so assign through Data rather than _data.
            get => _data;
            set
            {
                // Assigning null here makes DetectGeomFileType throw on Data.Length.
                _data = value;

                // This method only detectes the file type by checking the header
                Format = DetectGeomFileType();
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ModelDataContainer"/> class. 
        /// It creates a Huddle geometry but does not initialize everything.
        /// </summary>
        public ModelDataContainer()
        {
            // HuddleGeometry is created once and never replaced, so reading a second Huddle file
            // reuses the same object.
            HuddleGeometry = new HuddleGeometry();
        }

        /// <summary>
        /// Reads a model from disk (path)
        /// </summary>
        /// <param name="path">The path to the file</param>
        public void SetModelFile(string path) => this.SetModelFile(File.ReadAllBytes(path));

        /// <summary>
        /// Reads a model from a byte array
        /// </summary>
        /// <param name="content">The byte array</param>
        public void SetModelFile(byte[] content)
        {
            this.Data = content;

            // 3DS and undefined formats are kept only as raw bytes; only Huddle and SAT get parsed
            // content.
            if (this.Format == GeometricFileType.Huddle || this.Format == GeometricFileType.Sat)
            {
                using (var memStream = new MemoryStream(this.Data))
                using (var reader = new OblaNix.Impl.System.BinaryReader(memStream))
                {
                    this.Parse(reader);
                }
            }
        }

        /// <summary>
        /// Reads the model from a binary reader
        /// </summary>
        /// <param name="reader">The binary reader.</param>
        public void Read(IBinaryReader reader)
        {
            // An empty stream is rejected before ToArray, which would otherwise yield a
            // zero-length buffer detected as Undefined.
            if (reader.BaseStream.Length <= 0)
            {
                throw new EndOfStreamException(ConstantValues.EndOfStreamErrorMessage);
            }

            // ToArray seeks the stream to 0, so Parse reads the Huddle geometry from the start
            // regardless of where the reader stood.
            this.Data = reader.BaseStream.ToArray();
            this.Parse(reader);
        }

        /// <summary>
        /// Parse the Huddle/SAT geometry
        /// </summary>
        /// <param name="reader">A binary reader containing the geometry</param>
        private void Parse(IBinaryReader reader)
        {
            if (this.Format == GeometricFileType.Huddle)
            {
                this.HuddleGeometry.ReadGeometry(reader);
            }
            else if (this.Format == GeometricFileType.Sat)
            {
                // Text encoding is UTF-8
                this.SatContent = Encoding.UTF8.GetString(this.Data);
            }
        }

        /// <summary>
        /// Detects the model file type according to the header
        /// </summary>
        /// <returns>A value from the enum <see cref="GeometricFileType" /></returns>
        private GeometricFileType DetectGeomFileType()
        {
            // Check header only
            if (this.Data.Length < ConstantValues.DlxHuddleGeometryHeader.Length && this.Data.Length < ConstantValues.SatGeometryHeader.Length)
            {
                // This guard passes when either header fits, so the Huddle loop below can still
                // index past the end when Data is shorter than the Huddle header but as long as
                // the SAT header.
                return GeometricFileType.Undefined;
            }

            // Data[1] is in range here because the guard above guarantees at least as many bytes
            // as the shorter header.
            if (this.Data[0] == 'M' && this.Data[1] == 'M') // a 3Ds file goes with MM
            {
                return GeometricFileType._3Ds;
            }

            var isHuddle = true;
            for (var i = 0; i < ConstantValues.DlxHuddleGeometryHeader.Length; i++)
            {
                // Each byte is compared with a header char through its UTF-16 value, which matches
                // the ASCII byte.
                if (this.Data[i] != ConstantValues.DlxHuddleGeometryHeader[i])
                {
                    isHuddle = false;
                    break;
                }
            }

            if (isHuddle)
            {
                return GeometricFileType.Huddle;
            }

            // The length is checked again because the early guard only ensures one of the two
            // headers fits.
            var isSat = this.Data.Length >= ConstantValues.SatGeometryHeader.Length;
            for (var i = 0; isSat && i < ConstantValues.SatGeometryHeader.Length; i++)
            {
                if (this.Data[i] != ConstantValues.SatGeometryHeader[i])
                {
                    isSat = false;
                    break;
                }
            }

            // Files matching neither header, including an empty buffer, end up as Undefined rather
            // than None.
            return isSat ? GeometricFileType.Sat : GeometricFileType.Undefined;
        }

        /// <summary>
        /// Writes the model data to a binary writer
        /// </summary>
        /// <param name="writer">The writer to be written to</param>
        public void Write(IBinaryWriter writer)
        {
            switch (this.Format)
            {
                case GeometricFileType.Huddle:
                    {
                        // WriteGeometry writes to the current writer position, and the ToArray
                        // call below then copies the whole base stream, so the writer should start
                        // empty for Data to equal the geometry alone.
                        this.HuddleGeometry.WriteGeometry(writer);

                        // Update data if it is a huddle since parameters could have been modified
                        this.Data = writer.BaseStream.ToArray();
                    }

                    break;

                case GeometricFileType.Sat:
                    // A null SatContent makes GetBytes throw, which happens when Format is Sat but
                    // Parse was never reached.
                    writer.Write(Encoding.UTF8.GetBytes(this.SatContent));
                    break;

                // Write all other formats (e.g. 3Ds) as raw data
                default:
                    // A null Data makes this throw when nothing was ever loaded.
                    writer.Write(this.Data);
                    break;
            }
        }
    }
}

namespace OblaNix.Extensions
{
    using System;
    using System.Text;
    using OblaNix.Abstract.System;
    using OblaNix.Impl.MathTypes;

    /// <summary>
    /// A class containing extension methods for <see cref="IBinaryWriter" />
    /// </summary>
    public static class BinaryWriterExtensions
    {
        /// <summary>
        /// Writes a string according to ULD-strings.
        /// Each string is preceded by four bytes indicating the length.
        /// </summary>
        /// <param name="writer">The writer</param>
        /// <param name="data">The string to be written</param>
        public static void WriteUldString(this IBinaryWriter writer, string data)
        {
            // Null and empty both write a zero length, and the reader returns null for it, so an
            // empty string comes back as null.
            if (string.IsNullOrEmpty(data))
            {
                // Indicates an empty string
                writer.Write(0);
                return;
            }

            // We use the unicode encoding for ULD strings
            var stringLength = (uint)data.Length;
            // The length is written as a character count, not a byte count, mirroring
            // ReadUldString.
            writer.Write(stringLength);
            var stringChars = data.ToCharArray();

            // Two bytes per char in UTF-16; surrogate pairs count as two chars, so the sizes stay
            // consistent.
            var stringBytes = new byte[stringLength * 2];
            Encoding.Unicode.GetEncoder().GetBytes(stringChars, 0, (int)stringLength, stringBytes, 0, true);
            writer.Write(stringBytes);
        }

        /// <summary>
        /// Writes a 128 bit GUID to this writer
        /// </summary>
        /// <param name="writer">The writer</param>
        /// <param name="guid">The GUID as <see cref="Guid" /></param>
        public static void WriteGuid(this IBinaryWriter writer, Guid guid)
        {
            var guidBytes = guid.ToByteArray();
            // Guid.ToByteArray uses the same mixed-endian layout that new Guid(byte[]) reads, so
            // ReadGuid round-trips.
            writer.Write(guidBytes);
        }

        /// <summary>
        /// Writes an C# enum to this writer
        /// </summary>
        /// <param name="writer">The writer</param>
        /// <param name="enu">The enum value</param>
        public static void WriteEnum(this IBinaryWriter writer, Enum enu) => writer.Write(Convert.ToInt32(enu));

        /// <summary>
        /// Writes a 3D vector to this writer
        /// </summary>
        /// <param name="writer">The writer</param>
        /// <param name="vector">The vector as <see cref="Vector3D" /></param>
        public static void Write(this IBinaryWriter writer, Vector3D vector)
        {
            writer.Write(vector.X);
            writer.Write(vector.Y);
            writer.Write(vector.Z);
        }

        /// <summary>
        /// Writes a 2D vector to this writer
        /// </summary>
        /// <param name="writer">The writer</param>
        /// <param name="vector">The vector as <see cref="Vector2D" /></param>
        public static void Write(this IBinaryWriter writer, Vector2D vector)
        {
            writer.Write(vector.X);
            writer.Write(vector.Y);
        }
    }
}

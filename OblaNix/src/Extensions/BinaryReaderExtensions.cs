namespace OblaNix.Extensions
{
    using System;
    using System.Text;
    using OblaNix.Abstract.System;
    using OblaNix.Exceptions;
    using OblaNix.Impl.MathTypes;

    /// <summary>
    /// A class containing extension methods for <see cref="IBinaryReader" />
    /// </summary>
    public static class BinaryReaderExtensions
    {
        /// <summary>
        /// Throws a exception if this reader is not fully processed.
        /// May indicate parsing problems.
        /// </summary>
        /// <param name="reader">The reader</param>
        /// <exception cref="ParsingException">Thrown if the reader contain unprocessed bytes</exception>
        public static void CheckForParsingError(this IBinaryReader reader)
        {
            // Any leftover byte, even a trailing pad, is reported as a parsing error.
            if (reader.BaseStream.Position != reader.BaseStream.Length)
            {
                throw new ParsingException(Constants.ConstantValues.ParsingErrorMessage);
            }
        }

        /// <summary>
        /// Reads a string from this reader according to ULD-strings.
        /// Each string is preceded by four bytes indicating the length.
        /// The string is the at the position <code>(int) value *2</code> is read.
        /// </summary>
        /// <param name="reader">The reader</param>
        /// <returns>A string or a <code>null</code> if no string is present</returns>
        public static string ReadUldString(this IBinaryReader reader)
        {
            // Read the string
            var stringLength = reader.ReadUInt32();

            // The length is unsigned, so this only catches zero; a zero length returns null rather
            // than an empty string.
            if (stringLength <= 0)
            {
                return null;
            }

            // The length counts UTF-16 characters, so the byte count doubles: a length of 5 reads
            // 10 bytes.
            var stringBytes = reader.ReadBytes((int)stringLength * 2);
            var stringChars = new char[stringLength];

            // We use the unicode encoding for ULD strings
            Encoding.Unicode.GetDecoder().GetChars(stringBytes, 0, (int)stringLength * 2, stringChars, 0);
            // A truncated stream returns fewer bytes than requested, and the decode above then
            // fails on the short buffer.
            return new string(stringChars);
        }

        /// <summary>
        /// Reads a 128 bit GUID from this reader
        /// </summary>
        /// <param name="reader">The reader</param>
        /// <returns>A <see cref="Guid" /></returns>
        public static Guid ReadGuid(this IBinaryReader reader) => new Guid(reader.ReadBytes(16));

        /// <summary>
        /// Reads an enum from this reader
        /// </summary>
        /// <typeparam name="T">The enum type</typeparam>
        /// <param name="reader">The reader</param>
        /// <returns>An enum wwith the type T</returns>
        public static T ReadEnum<T>(this IBinaryReader reader)
        {
            var intEnum = reader.ReadInt32();
            // Values with no matching enum member are kept as is rather than rejected.
            return (T)Enum.ToObject(typeof(T), intEnum);
        }

        /// <summary>
        /// Reads a 3D vector from this reader
        /// </summary>
        /// <param name="reader">The reader</param>
        /// <returns>A <see cref="Vector3D" /></returns>
        public static Vector3D ReadVector3D(this IBinaryReader reader) => new Vector3D()
        {
            X = reader.ReadDouble(),
            Y = reader.ReadDouble(),
            Z = reader.ReadDouble(),
        };

        /// <summary>
        /// Reads a 2D vector from this reader
        /// </summary>
        /// <param name="reader">The reader</param>
        /// <returns>A <see cref="Vector2D" /></returns>
        public static Vector2D ReadVector2D(this IBinaryReader reader) => new Vector2D()
        {
            X = reader.ReadDouble(),
            Y = reader.ReadDouble(),
        };
    }
}

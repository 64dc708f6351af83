namespace OblaNix.Abstract.System
{
    using global::System;
    using global::System.IO;

    /// <summary>
    ///     Represents a reader that can read primitive data types as specific values in a specific
    ///     encoding.
    /// </summary>
    public interface IBinaryReader : IDisposable
    {
        /// <summary>
         ///     Gets the underlying stream of the <see cref="IBinaryReader" />.
         /// </summary>
        Stream BaseStream { get; }

        /// <summary>
        ///     Closes the <see cref="IBinaryReader" />  and the underlying stream.
        /// </summary>
        void Close();

        /// <summary>
        ///     Returns the next available character and does not advance the byte or character
        ///     position.
        /// </summary>
        /// <returns>
        ///     The next available character, or -1 if no more characters are available or if the
        ///     stream does not support seeking.
        /// </returns>
        int PeekChar();

        /// <summary>
        ///     Reads the next character from the current stream and advances the current position
        ///     of the stream by one character.
        /// </summary>
        /// <returns>
        ///     The next character from the input stream, or -1 if no characters are currently
        ///     available.
        /// </returns>
        int Read();

        /// <summary>
        ///     Reads the specified number of characters from the current stream, starting at the
        ///     specified index, and stores them in the specified array.
        /// </summary>
        /// <param name="buffer">
        ///     Type: System.Char[]
        ///     The buffer to read data into.
        /// </param>
        /// <param name="index">
        ///     Type: System.Int32
        ///     The starting index in the buffer.
        /// </param>
        /// <param name="count">
        ///     Type: System.Int32
        ///     The number of characters to read.
        /// </param>
        /// <returns>
        ///     Type: System.Int32
        ///     The number of characters that have been read.
        /// </returns>
        int Read(byte[] buffer, int index, int count);

        /// <summary>
        ///     Reads the specified number of characters from the current stream, starting at the
        ///     specified index, and stores them in the specified array.
        /// </summary>
        /// <param name="buffer">
        ///     Type: System.Char[]
        ///     The buffer to read data into.
        /// </param>
        /// <param name="index">
        ///     Type: System.Int32
        ///     The starting index in the buffer.
        /// </param>
        /// <param name="count">
        ///     Type: System.Int32
        ///     The number of characters to read.
        /// </param>
        /// <returns>
        ///     Type: System.Int32
        ///     The number of characters that have been read.
        /// </returns>
        int Read(char[] buffer, int index, int count);

        /// <summary>
        ///     Reads a Boolean value from the current stream and advances the current position of
        ///     the stream by one byte.
        /// </summary>
        /// <returns>
        ///     True if the byte is nonzero; otherwise, false.
        /// </returns>
        bool ReadBoolean();

        /// <summary>
        ///     Reads the next byte from the current stream and advances the current position of
        ///     the stream by one byte.
        /// </summary>
        /// <returns>
        ///     The next byte read from the current stream.
        /// </returns>
        byte ReadByte();

        /// <summary>
        ///     Reads the specified number of bytes from the current stream into a byte array and
        ///     advances the current position by that number of bytes.
        /// </summary>
        /// <param name="count">
        ///     Type: System.Int32
        ///     The number of bytes to read. This value must be 0 or a non-negative number or an
        ///     exception will occur.
        /// </param>
        /// <returns>
        ///     Type: System.Byte[]
        ///     A byte array containing data read from the underlying stream. This might be less
        ///     than the number of bytes requested if the end of the stream is reached.
        /// </returns>
        byte[] ReadBytes(int count);

        /// <summary>
        ///     Reads the next character from the current stream and advances the current position
        ///     of the stream in accordance with the Encoding used and the specific character being
        ///     read from the stream.
        /// </summary>
        /// <returns>
        ///     A character read from the current stream.
        /// </returns>
        char ReadChar();

        /// <summary>
        ///     Reads the specified number of characters from the current stream, returns the data
        ///     in a character array, and advances the current position in accordance with the
        ///     Encoding used and the specific character being read from the stream.
        /// </summary>
        /// <param name="count">
        ///     Type: System.Int32
        ///     The number of characters to read.
        /// </param>
        /// <returns>
        ///     Type: System.Char[]
        ///     A character array containing data read from the underlying stream. This might be
        ///     less than the number of characters requested if the end of the stream is reached.
        /// </returns>
        char[] ReadChars(int count);

        /// <summary>
        ///     Reads a decimal value from the current stream and advances the current position of
        ///     the stream by sixteen bytes.
        /// </summary>
        /// <returns>
        ///     Returns the next bytes from the stream.
        /// </returns>
        decimal ReadDecimal();

        /// <summary>
        ///     Reads a 8-byte floating point value from the current stream and advances the
        ///     current position of the stream by eight bytes.
        /// </summary>
        /// <returns>
        ///     8 bytes read from the stream
        /// </returns>
        double ReadDouble();

        /// <summary>
        ///     Reads a 2-byte signed integer from the current stream and advances the current
        ///     position of the stream by two bytes.
        /// </summary>
        /// <returns>
        ///     A 2-byte signed integer read from the current stream.
        /// </returns>
        short ReadInt16();

        /// <summary>
        ///     Reads a 4-byte signed integer from the current stream and advances the current
        ///     position of the stream by four bytes.
        /// </summary>
        /// <returns>
        ///     A 4-byte signed integer read from the current stream.
        /// </returns>
        int ReadInt32();

        /// <summary>
        ///     Reads an 8-byte signed integer from the current stream and advances the current
        ///     position of the stream by eight bytes.
        /// </summary>
        /// <returns>
        ///     An 8-byte signed integer read from the current stream.
        /// </returns>
        long ReadInt64();

        /// <summary>
        ///     Reads a signed byte from this stream and advances the current position of the
        ///     stream by one byte.
        /// </summary>
        /// <returns>
        ///     A signed byte read from the current stream.
        /// </returns>
        sbyte ReadSByte();

        /// <summary>
        ///     Reads a 4-byte floating point value from the current stream and advances the
        ///     current position of the stream by four bytes.
        /// </summary>
        /// <returns>
        ///     A 4-byte floating point value read from the current stream.
        /// </returns>
        float ReadSingle();

        /// <summary>
        ///     Reads a string from the current stream. The string is prefixed with the length,
        ///     encoded as an integer seven bits at a time.
        /// </summary>
        /// <returns>
        ///     Type: System.String
        ///     The string being read.
        /// </returns>
        /// <exception cref="EndOfStreamException">
        ///     The end of the stream is reached.
        /// </exception>
        /// <exception cref="ObjectDisposedException">
        ///     The stream is closed.
        /// </exception>
        /// <exception cref="IOException">
        ///     An I/O error occurs.
        /// </exception>
        string ReadString();

        /// <summary>
        ///     Reads a 2-byte unsigned integer from the current stream using little-endian
        ///     encoding and advances the position of the stream by two bytes.
        /// </summary>
        /// <returns>
        ///     A 2-byte unsigned integer read from this stream.
        /// </returns>
        ushort ReadUInt16();

        /// <summary>
        ///     Reads a 4-byte unsigned integer from the current stream and advances the position
        ///     of the stream by four bytes.
        /// </summary>
        /// <returns>
        ///     A 4-byte unsigned integer read from the current stream.
        /// </returns>
        uint ReadUInt32();

        /// <summary>
        ///     Reads an 8-byte unsigned integer from the current stream and advances the position
        ///     of the stream by eight bytes.
        /// </summary>
        /// <returns>
        ///     An 8-byte unsigned integer read from the current stream.
        /// </returns>
        ulong ReadUInt64();
    }
}

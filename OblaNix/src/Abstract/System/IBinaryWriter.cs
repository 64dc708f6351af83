using System;
using System.IO;

namespace OblaNix.Abstract.System
{
    /// <summary>
    ///     Represents a writer that can read primitive data types as specific values in a specific
    ///     encoding.
    /// </summary>
    public interface IBinaryWriter : IDisposable
    {
        /// <summary>
         ///     Gets the underlying stream of the <see cref="IBinaryWriter" />.
         /// </summary>
        Stream BaseStream { get; }

        /// <summary>
         ///     Closes the <see cref="IBinaryWriter" />  and the underlying stream.
         /// </summary>
        void Close();

        /// <summary>
        ///     Flushes the underlying stream.
        /// </summary>
        void Flush();

        /// <summary>
        ///     Sets the position within the current stream to the specified value.
        /// </summary>
        /// <param name="offset">Type: System.Int32 
        /// A byte offset relative to the origin parameter. </param>
        /// <param name="origin">Type: System.IO.SeekOrigin
        /// A value of type SeekOrigin indicating the reference point used to obtain the new 
        /// position.</param>
        /// <returns>Type: System.Int64
        ///     The new position within the current stream.
        /// </returns>
        /// <exception cref="IOException">
        ///     An I/O error occurs. For example, the origin is invalid or the new position is invalid.
        /// </exception>
        /// <exception cref="ObjectDisposedException">
        ///     The underlying stream is closed.
        /// </exception>
        long Seek(int offset, SeekOrigin origin);

        /// <summary>
        ///     Writes a one-byte Boolean value to the current stream, with 0 representing false and 
        ///     1 representing true.
        /// </summary>
        /// <param name="value">
        ///     Type: System.Boolean Write
        ///     The four-byte signed integer to write.
        /// </param>
        /// <exception cref="IOException">
        ///     An I/O error occurs.
        /// </exception>
        void Write(bool value);

        /// <summary>
        ///     Writes an unsigned byte to the current stream and advances the stream position by one
        ///     byte.
        /// </summary>
        /// <param name="value">
        ///     Type: System.Byte Write
        ///     The unsigned byte to write.
        /// </param>
        /// <exception cref="IOException">
        ///     An I/O error occurs.
        /// </exception>
        void Write(byte value);

        /// <summary>
        ///     Writes a byte array to the underlying stream.
        /// </summary>
        /// <param name="buffer">
        ///     Type: System.Byte[]
        ///     A byte array containing the data to write.
        /// </param>
        /// <exception cref="ArgumentNullException">
        ///     The buffer parameter is null.
        /// </exception>
        /// <exception cref="IOException">
        ///     An I/O error occurs.
        /// </exception>
        void Write(byte[] buffer);

        /// <summary>
        ///     Writes a region of a byte array to the current stream.
        /// </summary>
        /// <param name="buffer">
        ///     Type: System.Byte[]
        ///     A byte array containing the data to write.
        /// </param>
        /// <param name="index">
        ///     Type: System.Int32
        ///     The starting point in buffer at which to begin writing.
        /// </param>
        /// <param name="count">
        ///     Type: System.Int32
        ///     The number of bytes to write.
        /// </param>
        /// <exception cref="ArgumentException">
        ///     The buffer length minus index is less than count.
        /// </exception>
        /// <exception cref="ArgumentNullException">
        ///     The buffer parameter is null.
        /// </exception>
        /// <exception cref="ArgumentOutOfRangeException">
        ///     The index parameter or count parameter is outside the valid range.
        /// </exception>
        /// <exception cref="IOException">
        ///     An I/O error occurs.
        /// </exception>
        void Write(byte[] buffer, int index, int count);

        /// <summary>
        ///     Writes a Unicode character to the current stream and advances the current position
        ///     of the stream in accordance with the Encoding used and the specific characters
        ///     being written to the stream.
        /// </summary>
        /// <param name="ch">
        ///     Type: System.Char
        ///     The non-surrogate, Unicode character to write.
        /// </param>
        /// <exception cref="ArgumentException">
        ///     The character is a surrogate.
        /// </exception>
        /// <exception cref="IOException">
        ///     An I/O error occurs.
        /// </exception>
        void Write(char ch);

        
        /// <summary>
        /// Writes a character array to the current stream and advances the current position of the stream 
        /// in accordance with the Encoding used and the specific characters being written to the stream.
        /// </summary>
        /// <param name="chars">
        ///     Type: System.Char[] A character array containing the data to write.
        /// </param>
        void Write(char[] chars);

        /// <summary>
        ///     Writes a region of a character array to the current stream and advances the current 
        ///     position of the stream in accordance with the Encoding used and perhaps the specific 
        ///     characters being written to the stream.
        /// </summary>
        /// <param name="chars">
        ///     Type: System.Char[]
        ///     A character array containing the data to write.
        /// </param>
        /// <param name="index">
        ///     Type: System.Int32
        ///     The starting point in chars from which to begin writing.
        /// </param>
        /// <param name="count">
        ///     Type: System.Int32
        ///     The number of characters to write.
        /// </param>
        /// <exception cref="ArgumentException">
        ///     The buffer length minus index is less than count.
        /// </exception>
        /// <exception cref="ArgumentNullException">
        ///     The chars parameter is null.
        /// </exception>
        /// <exception cref="ArgumentOutOfRangeException">
        ///     The index parameter or count parameter is outside the valid range.
        /// </exception>
        /// <exception cref="IOException">
        ///     An I/O error occurs.
        /// </exception>
        void Write(char[] chars, int index, int count);

        /// <summary>
        ///     Writes a decimal value to the current stream and advances the stream position by sixteen bytes.
        /// </summary>
        /// <param name="value">
        ///     Type: System.Decimal
        ///     The decimal value to write.
        /// </param>
        /// <exception cref="IOException">
        ///     An I/O error occurs.
        /// </exception>
        void Write(decimal value);

        /// <summary>
        ///     Writes a eight-byte floating-point value to the current stream and advances the 
        ///     stream position by eight bytes.
        /// </summary>
        /// <param name="value">
        ///     Type: System.Double
        ///     The eight-byte floating-point value to write.
        /// </param>
        /// <exception cref="IOException">
        ///     An I/O error occurs.
        /// </exception>
        void Write(double value);

        /// <summary>
        ///     Writes a two-byte signed integer to the current stream and advances the stream 
        ///     position by two bytes.
        /// </summary>
        /// <param name="value">
        ///     Type: System.Int16
        ///     The two-byte signed integer to write.
        /// </param>
        /// <exception cref="IOException">
        ///     An I/O error occurs.
        /// </exception>
        void Write(short value);

        /// <summary>
        ///     Writes a four-byte signed integer to the current stream and advances the stream 
        ///     position by four bytes.
        /// </summary>
        /// <param name="value">
        ///     Type: System.Int32
        ///     The four-byte signed integer to write.
        /// </param>
        /// <exception cref="IOException">
        ///     An I/O error occurs.
        /// </exception>
        void Write(int value);

        /// <summary>
        ///     Writes an eigth-byte signed integer to the current stream and advances the stream 
        ///     position by eight bytes.
        /// </summary>
        /// <param name="value">
        ///     Type: System.Int64
        ///     The eight-byte signed integer to write.
        /// </param>
        /// <exception cref="IOException">
        ///     An I/O error occurs.
        /// </exception>
        void Write(long value);

        /// <summary>
        ///     Writes a signed byte to the current stream and advances the stream position by one byte.
        /// </summary>
        /// <param name="value">
        ///     Type: System.SByte
        ///     The signed byte to write.
        /// </param>
        /// <exception cref="IOException">
        ///     An I/O error occurs.
        /// </exception>
        void Write(sbyte value);

        /// <summary>
        ///     Writes a four-byte floating-point value to the current stream and advances the 
        ///     stream position by four bytes.
        /// </summary>
        /// <param name="value">
        ///     Type: System.Single
        ///     The four-byte floating-point value to write.
        /// </param>
        /// <exception cref="IOException">
        ///     An I/O error occurs.
        /// </exception>
        void Write(float value);

        /// <summary>
        ///     Writes a length-prefixed string to this stream in the current encoding of the 
        ///     BinaryWriter, and advances the current position of the stream in accordance with the
        ///     encoding used and the specific characters being written to the stream.
        /// </summary>
        /// <param name="value">
        ///     Type: System.String
        ///     The string to write. If value is null, an empty string is written.
        /// </param>
        /// <exception cref="IOException">
        ///     An I/O error occurs.
        /// </exception>
        void Write(string value);

        /// <summary>
        ///     Writes a two-byte unsigned integer to the current stream and advances the stream 
        ///     position by two bytes.
        /// </summary>
        /// <param name="value">
        ///     Type: System.UInt16
        ///     The two-byte unsigned integer to write.
        /// </param>
        /// <exception cref="IOException">
        ///     An I/O error occurs.
        /// </exception>
        void Write(ushort value);

        /// <summary>
        ///     Writes a four-byte unsigned integer to the current stream and advances the stream 
        ///     position by four bytes.
        /// </summary>
        /// <param name="value">
        ///     Type: System.UInt32
        ///     The four-byte unsigned integer to write.
        /// </param> 
        /// <exception cref="IOException">
        ///     An I/O error occurs.
        /// </exception>
        void Write(uint value);

        /// <summary>
        ///     Writes an eight-byte unsigned integer to the current stream and advances the stream 
        ///     position by eight bytes.
        /// </summary>
        /// <param name="value">
        ///     Type: System.UInt64
        ///     The eight-byte unsigned integer to write.
        /// </param>
        /// <exception cref="IOException">
        ///     An I/O error occurs.
        /// </exception>
        void Write(ulong value);
    }
}

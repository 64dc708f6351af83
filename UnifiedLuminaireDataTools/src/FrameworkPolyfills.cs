/*
 * Supplies newer .NET members on .NET Framework 4.8: C# extension blocks add static members to
 * Enum, ArgumentNullException and BinaryPrimitives, and two extension methods give BinaryReader
 * and Stream span overloads built on their array overloads.
 */
using System.Buffers.Binary;
using System.Runtime.CompilerServices;

namespace UnifiedLuminaireDataTools;

/// <summary>
/// Members of newer .NET versions that the code calls and .NET Framework 4.8 lacks.
/// </summary>
internal static class FrameworkPolyfills
{
    extension(Enum)
    {
        public static T[] GetValues<T>() where T : struct, Enum => (T[])Enum.GetValues(typeof(T));

        public static string[] GetNames<T>() where T : struct, Enum => Enum.GetNames(typeof(T));
    }

    extension(ArgumentNullException)
    {
        public static void ThrowIfNull(object? argument, [CallerArgumentExpression(nameof(argument))] string? paramName = null)
        {
            if (argument is null) throw new ArgumentNullException(paramName);
        }
    }

    extension(BinaryPrimitives)
    {
        // Reads 8 little-endian bytes as an Int64 and reinterprets its bits as the double, so the
        // double's bit pattern is kept exactly.
        public static double ReadDoubleLittleEndian(ReadOnlySpan<byte> source)
            => BitConverter.Int64BitsToDouble(BinaryPrimitives.ReadInt64LittleEndian(source));

        public static void WriteDoubleLittleEndian(Span<byte> destination, double value)
            => BinaryPrimitives.WriteInt64LittleEndian(destination, BitConverter.DoubleToInt64Bits(value));
    }

    /// <summary>
    /// Returns the number of bytes actually read, which is below buffer.Length at the end of the
    /// stream; the rest of the buffer is then left as it was.
    /// </summary>
    public static int Read(this System.IO.BinaryReader reader, Span<byte> buffer)
    {
        var bytes = reader.ReadBytes(buffer.Length);
        bytes.CopyTo(buffer);
        return bytes.Length;
    }

    /// <summary>
    /// Copies the span into a temporary array because only the array overload of Stream.Write is
    /// called.
    /// </summary>
    public static void Write(this Stream stream, ReadOnlySpan<byte> buffer)
    {
        var bytes = buffer.ToArray();
        stream.Write(bytes, 0, bytes.Length);
    }
}

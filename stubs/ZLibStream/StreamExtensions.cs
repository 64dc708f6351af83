// Stands in for Stream.Write(ReadOnlySpan<byte>) of .NET Core 2.1 and later, which .NET Framework
// 4.8 lacks: writes the whole array.
namespace System.IO
{
    internal static class StreamExtensions
    {
        public static void Write(this Stream stream, byte[] buffer) => stream.Write(buffer, 0, buffer.Length);
    }
}

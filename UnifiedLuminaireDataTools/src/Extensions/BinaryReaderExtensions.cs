using UnifiedLuminaireDataTools.Abstract;

namespace UnifiedLuminaireDataTools.Extensions;

/// <summary>
/// Array and time stamp reads of the ULD layout.
/// </summary>
public static class BinaryReaderExtensions
{
    public static double[] ReadDoubleArray(this BinaryReader reader, int count)
    {
        var values = new double[count];
        for (var i = 0; i < count; i++) values[i] = reader.ReadDouble();
        return values;
    }

    /// <summary>
    /// A 32-bit count, then the values.
    /// </summary>
    public static double[] ReadDoubleArrayWithCount(this BinaryReader reader)
        => reader.ReadDoubleArray(reader.ReadInt32());

    public static int[] ReadIntArrayWithCount(this BinaryReader reader)
    {
        var values = new int[reader.ReadInt32()];
        for (var i = 0; i < values.Length; i++) values[i] = reader.ReadInt32();
        return values;
    }

    /// <summary>
    /// Seconds since <see cref="ConstantValues.DefaultLampTimestamp"/>, as a 32-bit value.
    /// </summary>
    public static DateTime ReadTimeStamp(this BinaryReader reader)
        => ConstantValues.DefaultLampTimestamp.AddSeconds(reader.ReadUInt32());

    public static bool DoesStreamHaveMoreBytesToRead(this BinaryReader reader)
        => reader.BaseStream.Position < reader.BaseStream.Length;
}

/// <summary>
/// Array and time stamp writes of the ULD layout.
/// </summary>
public static class BinaryWriterExtensions
{
    public static void WriteArray(this BinaryWriter writer, double[] values)
        => writer.WriteArray(values, values.Length);

    /// <summary>
    /// Writes the first <paramref name="count"/> values.
    /// </summary>
    public static void WriteArray(this BinaryWriter writer, double[] values, int count)
    {
        for (var i = 0; i < count; i++) writer.Write(values[i]);
    }

    public static void WriteArrayWithCount(this BinaryWriter writer, double[] values)
    {
        writer.Write(values.Length);
        writer.WriteArray(values);
    }

    public static void WriteArrayWithCount(this BinaryWriter writer, int[] values)
    {
        writer.Write(values.Length);
        foreach (var value in values) writer.Write(value);
    }

    public static void WriteTimeStamp(this BinaryWriter writer, DateTime timeStamp)
        => writer.Write((uint)(timeStamp - ConstantValues.DefaultLampTimestamp).TotalSeconds);
}

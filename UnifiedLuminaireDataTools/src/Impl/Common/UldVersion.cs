/*
 * Holds a major and minor version, compares them and reads and writes them as two unsigned 16-bit
 * values in a storage's VersionInfo stream.
 */
using OblaNix.Abstract.CompoundFile;
using UnifiedLuminaireDataTools.Abstract;

namespace UnifiedLuminaireDataTools.Impl.Common;

/// <summary>
/// Major and minor version of a ULD item, stored as two 16-bit values in its VersionInfo stream.
/// </summary>
public class UldVersion : IUldVersion
{
    private const string VersionInfoName = "VersionInfo";

    public UldVersion(int major, int minor)
    {
        Major = major;
        Minor = minor;
    }

    public UldVersion(IUldVersion other) : this(other.Major, other.Minor)
    {
    }

    public int Major { get; private set; }

    public int Minor { get; private set; }

    /// <summary>
    /// The major number decides first: 2.0 is not lower than 1.18, while 1.17 is lower than 1.18
    /// because 17 &lt; 18.
    /// </summary>
    public bool IsLower(IUldVersion other)
        => Major < other.Major || (Major == other.Major && Minor < other.Minor);

    public void Load(ICFStorage storage)
    {
        using var stream = storage.GetStream(VersionInfoName).AsStreamCopy();
        using var reader = new BinaryReader(stream);
        Major = reader.ReadUInt16();
        Minor = reader.ReadUInt16();
    }

    public void Save(ICFStorage storage)
    {
        using var stream = storage.CreateStream(VersionInfoName);
        using var writer = new BinaryWriter(stream.BaseStream);
        // The cast keeps only the low 16 bits, so a value above 65535 is written wrapped and a
        // negative one as a large unsigned number.
        writer.Write((ushort)Major);
        writer.Write((ushort)Minor);
    }

    public override string ToString() => $"{Major}.{Minor}";
}

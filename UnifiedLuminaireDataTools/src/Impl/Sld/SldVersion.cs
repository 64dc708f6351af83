/*
 * Stores a four-part version as four unsigned 16-bit values, read and written in Major, Minor,
 * Patch, Build order.
 */
using System.IO;
using UnifiedLuminaireDataTools.Abstract.Sld;
using UnifiedLuminaireDataTools.Impl.Common;

namespace UnifiedLuminaireDataTools.Impl.Sld;

public class SldVersion : ItemBase, ISldVersion
{
    #region Properties

    #region ISldVersion

    public ushort Major { get; set; } = 4;

    public ushort Minor { get; set; } = 13;

    public ushort Patch { get; set; }

    public ushort Build { get; set; } = 2;

    #endregion

    #endregion

    #region Methods

    #region Overrides

    /// <summary>
    /// Each part takes two bytes, so the record is eight bytes long.
    /// </summary>
    public override void Load(BinaryReader reader)
    {
        Major = reader.ReadUInt16();
        Minor = reader.ReadUInt16();
        Patch = reader.ReadUInt16();
        Build = reader.ReadUInt16();
    }

    public override void Save(BinaryWriter writer)
    {
        writer.Write(Major);
        writer.Write(Minor);
        writer.Write(Patch);
        writer.Write(Build);
    }

    public override string ToString()
    {
        return $"{Major}.{Minor}.{Patch}.{Build}";
    }

    #endregion

    #endregion
}

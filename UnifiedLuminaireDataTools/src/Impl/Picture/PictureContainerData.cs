/*
 * Serializes a picture reference as a Url string followed by a 32-bit Size, in the same order for
 * Load and Save.
 */
using System.IO;
using OblaNix.Extensions;
using UnifiedLuminaireDataTools.Abstract.Picture;
using UnifiedLuminaireDataTools.Extensions;
using UnifiedLuminaireDataTools.Impl.Common;

namespace UnifiedLuminaireDataTools.Impl.Picture;

public class PictureContainerData : ItemBase, IPictureContainerData
{
    #region Properties

    #region IPictureContainerData

    public string Url { get; set; } = string.Empty;

    public int Size { get; set; }

    public PictureFormat Format { get; set; }

    #endregion

    #endregion

    #region Methods

    #region IO

    public override void Load(BinaryReader reader)
    {
        Url = reader.ReadUldString();
        Size = reader.ReadInt32();
    }

    public override void Save(BinaryWriter writer)
    {
        // The stream is first resized to the current position plus SizeOfStream, so its length
        // matches this record exactly before anything is written.
        writer.BaseStream.SetLength(writer.BaseStream.Position + ((IPictureContainerData)this).SizeOfStream());
        writer.WriteUldString(Url);
        writer.Write(Size);
    }

    #endregion

    #endregion
}

/*
 * Holds a raw byte payload that is read from or written to a stream in one piece, and Valid
 * reports whether any bytes are present.
 */
using System;
using System.IO;
using OblaNix.Extensions;
using UnifiedLuminaireDataTools.Abstract.Common;

namespace UnifiedLuminaireDataTools.Impl.Picture;

public class BinaryDataContainer : IBinaryDataContainer
{
    #region Properties

    public byte[] Data { get; private set; } = Array.Empty<byte>();

    public bool Valid
    {
        get
        {
            var data = Data;
            return data is { Length: > 0 };
        }
    }

    #endregion

    #region Constructor

    public BinaryDataContainer()
    {}

    public BinaryDataContainer(byte[] data)
    {
        Data = data;
    }

    #endregion

    #region Methods

    #region IO

    public void Load(Stream stream)
    {
        // Disposing the reader also closes the passed stream, so the caller cannot use it
        // afterwards.
        using var reader = new BinaryReader(stream);
        Load(reader);
    }

    public void Load(BinaryReader reader)
    {
        // The length is the length of the whole stream, not of what remains after the current
        // position; an empty stream leaves the previous Data untouched.
        var length = (int)reader.BaseStream.Length;
        if (length == 0) return;
        Data = reader.ReadBytes(length);
    }

    public void Save(Stream stream)
    {
        using var writer = new BinaryWriter(stream);
        Save(writer);
    }

    public void Save(BinaryWriter writer)
    {
        writer.Write(Data);
    }

    #endregion

    #endregion
}

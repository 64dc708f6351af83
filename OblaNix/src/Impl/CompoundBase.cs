/*
 * Holds the state shared by compound-file documents: an in-memory buffer that loaded bytes are
 * copied into, the open compound file, a count of entries read, and whether the document was newly
 * created. Attributes are a string dictionary stored as a count followed by key/value string
 * pairs. Loading parses that layout, and saving writes it back after making sure a hex "Version"
 * entry exists. GetVersion parses that entry and yields 0 when it is missing or unparsable.
 * Subclasses fill the buffer with LoadBytesIntoStream or LoadFileIntoStream before opening a
 * compound file over it.
 */
using System;
using System.IO;
using System.Linq;
using OblaNix.Abstract.System;
using OblaNix.Extensions;
using OblaNix.Impl.System;
using BinaryReader = OblaNix.Impl.System.BinaryReader;
using BinaryWriter = OblaNix.Impl.System.BinaryWriter;

namespace OblaNix.Impl
{
  public abstract class CompoundBase : PreviewsBase, Abstract.ICompoundBase
  {
    /// <summary>
    /// Reused for every load, because LoadBytesIntoStream truncates it before writing the new
    /// bytes.
    /// </summary>
    protected readonly MemoryStream _memoryStream;

    protected Abstract.CompoundFile.ICompoundFile _file;
    protected int _readEntries;
    protected bool _isNew;

    public global::System.Collections.Generic.IDictionary<string, string> Attributes { get; set; }

    /// <summary>
    /// Becomes true once any subclass loader has counted an entry.
    /// </summary>
    protected bool _isValid => _readEntries != 0;

    protected CompoundBase()
    {
      _memoryStream = new MemoryStream();
    }

    ~CompoundBase()
    {
      Dispose();
    }

    /// <summary>
    /// Disposes the compound file before the buffer it may have been opened over.
    /// </summary>
    public new void Dispose()
    {
      _file?.Dispose();
      _memoryStream?.Dispose();
    }

    internal void LoadAttributes(Stream stream)
    {
      using (IBinaryReader reader = new BinaryReader(stream))
      {
        uint attrCount = reader.ReadUInt32();
        // A zero count leaves Attributes as it was (null if never set) instead of creating an
        // empty dictionary.
        if (attrCount == 0)
        {
          return;
        }

        Attributes = new global::System.Collections.Generic.Dictionary<string, string>();

        for (int i = 0; i < attrCount; i++)
        {
          string key = reader.ReadUldString();
          string value = reader.ReadUldString();
          // Add throws if the same key appears twice in the stream.
          Attributes.Add(key, value);
        }

        reader.CheckForParsingError();
      }
    }

    protected void SaveAttributes(Abstract.CompoundFile.ICFStorage root)
    {
      using (MemoryStream ms = new MemoryStream())
      {
        using (Stream s = root.GetOrAddStream("Attributes"))
        {
          // The attribute bytes are built in a separate buffer and then copied whole into the
          // named entry.
          SaveAttributes(ms);
          ms.CloneInto(s);
        }
      }
    }

    void SaveAttributes(Stream stream)
    {
      if (Attributes == null)
      {
        Attributes = new global::System.Collections.Generic.Dictionary<string, string>();
      }

      // A document saved without a Version attribute is stamped with Version_20 in hex.
      if (!Attributes.Any(x => x.Key == "Version"))
      {
        Attributes.Add("Version", ((int)Abstract.Enums.UldVersion.Version_20).ToString(Constants.ConstantValues.HexFormatString));
      }

      // A Version_18 value is raised to Version_20 on save, so the saved version never stays at
      // 18.
      if (Attributes["Version"] == ((int)Abstract.Enums.UldVersion.Version_18).ToString(Constants.ConstantValues.HexFormatString))
      {
        Attributes["Version"] = ((int)Abstract.Enums.UldVersion.Version_20).ToString(Constants.ConstantValues.HexFormatString);
      }

      using (MemoryStream ms = new MemoryStream())
      using (IBinaryWriter writer = new BinaryWriter(ms))
      {
        // Writes the count, then each key and value in the dictionary's enumeration order, which
        // is the layout LoadAttributes reads back.
        writer.Write(Attributes.Count);
        for (int i = 0; i < Attributes.Count; i++)
        {
          writer.WriteUldString(Attributes.ElementAt(i).Key);
          writer.WriteUldString(Attributes.ElementAt(i).Value);
        }
        ms.CloneInto(stream);
      }
    }

    /// <summary>
    /// The value is parsed as hex, so a stored "14" yields 20.
    /// </summary>
    public int GetVersion() =>
  Attributes == null
    ? 0
    : Attributes.TryGetValue("Version", out var fileVersion) && int.TryParse(fileVersion, global::System.Globalization.NumberStyles.HexNumber, null, out var version)
      ? version
      : 0;

    protected void LoadBytesIntoStream(byte[] data)
    {
      // Without truncation, shorter data would leave trailing bytes from an earlier load.
      _memoryStream.SetLength(0);
      _memoryStream.Write(data, 0, data.Length);
    }

    protected void LoadFileIntoStream(string filename)
    {
      byte[] data = File.ReadAllBytes(filename);
      LoadBytesIntoStream(data);
    }
  }
}

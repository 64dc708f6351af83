using UnifiedLuminaireDataTools.Abstract.Common;

namespace UnifiedLuminaireDataTools.Impl.Common;

/// <summary>
/// Texts keyed by a 16-bit language id: a 32-bit count, then per entry the id and the record.
/// Reading an absent language through the indexer adds an empty record.
/// </summary>
public abstract class TextDictionaryBase<T> : Dictionary<ushort, T>, IItem where T : IItem
{
    public new T this[ushort key]
    {
        get
        {
            if (!TryGetValue(key, out var value))
            {
                value = CreateEmpty();
                Add(key, value);
            }

            return value;
        }
        set => base[key] = value;
    }

    protected abstract T CreateEmpty();

    protected abstract T ReadValue(BinaryReader reader);

    public void Load(BinaryReader reader)
    {
        var count = reader.ReadInt32();
        for (var i = 0; i < count; i++)
        {
            var key = reader.ReadUInt16();
            base[key] = ReadValue(reader);
        }
    }

    public void Save(BinaryWriter writer)
    {
        writer.Write(Count);
        foreach (var entry in this)
        {
            writer.Write(entry.Key);
            entry.Value.Save(writer);
        }
    }
}

/// <summary>
/// Texts whose extended parts follow in a second list with its own count and ids.
/// </summary>
public abstract class TextDictionaryExtendedBase<T> : TextDictionaryBase<T>, IItemExtended where T : IItemExtended
{
    protected abstract T CreateNewExtendedValue(BinaryReader reader);

    protected abstract void ReadExtendedValue(T container, BinaryReader reader);

    /// <summary>
    /// An id without a base record gets a new record holding only its extended part.
    /// </summary>
    public void LoadExtended(BinaryReader reader)
    {
        var count = reader.ReadInt32();
        for (var i = 0; i < count; i++)
        {
            var key = reader.ReadUInt16();
            if (!TryGetValue(key, out var container))
            {
                container = CreateNewExtendedValue(reader);
                Add(key, container);
            }

            ReadExtendedValue(container, reader);
        }
    }

    public void SaveExtended(BinaryWriter writer)
    {
        writer.Write(Count);
        foreach (var entry in this)
        {
            writer.Write(entry.Key);
            entry.Value.SaveExtended(writer);
        }
    }
}

using UnifiedLuminaireDataTools.Abstract.Common;

namespace UnifiedLuminaireDataTools.Impl.Common;

/// <summary>
/// A dictionary stored as a 32-bit count, then per entry the key and the value. Reading an absent
/// key through the indexer adds an empty value.
/// </summary>
public abstract class UldDictionaryBase<TKey, TValue> : Dictionary<TKey, TValue>, IItem
{
    public new TValue this[TKey key]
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

    protected abstract TValue CreateEmpty();

    protected abstract TKey ReadKey(BinaryReader reader);

    protected abstract void WriteKey(TKey key, BinaryWriter writer);

    protected abstract TValue ReadValue(BinaryReader reader);

    protected abstract void WriteValue(TValue value, BinaryWriter writer);

    public void Load(BinaryReader reader)
    {
        var count = reader.ReadInt32();
        for (var i = 0; i < count; i++)
        {
            var key = ReadKey(reader);
            base[key] = ReadValue(reader);
        }
    }

    public void Save(BinaryWriter writer)
    {
        writer.Write(Count);
        foreach (var entry in this)
        {
            WriteKey(entry.Key, writer);
            WriteValue(entry.Value, writer);
        }
    }
}

/// <summary>
/// A dictionary whose extended values follow in a second list with its own count and keys.
/// </summary>
public abstract class UldDictionaryExtendedBase<TKey, TValue> : UldDictionaryBase<TKey, TValue>, IItemExtended
{
    protected abstract TValue CreateNewExtendedValue(BinaryReader reader);

    protected abstract void ReadExtendedValue(TValue container, BinaryReader reader);

    protected abstract void WriteExtendedValue(TValue container, BinaryWriter writer);

    /// <summary>
    /// A key without a base value gets a new value holding only its extended part.
    /// </summary>
    public void LoadExtended(BinaryReader reader)
    {
        var count = reader.ReadInt32();
        for (var i = 0; i < count; i++)
        {
            var key = ReadKey(reader);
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
            WriteKey(entry.Key, writer);
            WriteExtendedValue(entry.Value, writer);
        }
    }
}

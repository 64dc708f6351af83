/*
 * Maps string keys to string values, and writes and reads both key and value as UldStrings through
 * the hooks UldDictionaryBase calls.
 */
using System.Collections.Generic;
using System.IO;
using OblaNix.Extensions;
using UnifiedLuminaireDataTools.Abstract.Sld;
using UnifiedLuminaireDataTools.Impl.Common;

namespace UnifiedLuminaireDataTools.Impl.Sld;

public class SldAttributes : UldDictionaryBase<string, string>, ISldAttributes
{
    #region Properties

    /// <summary>
    /// The explicit IDictionary indexer forwards to the base indexer, so both access paths share
    /// one store.
    /// </summary>
    string IDictionary<string, string>.this[string key]
    {
        get => this[key];
        set => this[key] = value;
    }

    #endregion

    #region Methods

    #region Abstract implementation

    #region UldDictionaryBase

    /// <summary>
    /// An empty string is the value this dictionary supplies when the base asks for an empty entry.
    /// </summary>
    protected override string CreateEmpty()
        => string.Empty;

    protected override string ReadKey(BinaryReader reader)
        => reader.ReadUldString();

    protected override void WriteKey(string key, BinaryWriter writer)
        => writer.WriteUldString(key);

    protected override void WriteValue(string value, BinaryWriter writer)
        => writer.WriteUldString(value);

    protected override string ReadValue(BinaryReader reader)
        => reader.ReadUldString();

    #endregion

    #endregion

    #endregion
}

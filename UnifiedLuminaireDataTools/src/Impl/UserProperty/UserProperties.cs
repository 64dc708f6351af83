/*
 * Stores user properties by name: key and value hooks for UldDictionaryBase read and write names
 * as ULD strings and each UserProperty through its own Load and Save.
 */
using OblaNix.Extensions;
using UnifiedLuminaireDataTools.Abstract.UserProperty;
using UnifiedLuminaireDataTools.Impl.Common;

namespace UnifiedLuminaireDataTools.Impl.UserProperty;

/// <summary>
/// User properties by name: a count, then per entry the name as ULD string and the property.
/// </summary>
public class UserProperties : UldDictionaryBase<string, IUserProperty>, IUserProperties
{
    /// <summary>
    /// The explicit IDictionary indexer forwards both get and set to the base class indexer.
    /// </summary>
    IUserProperty IDictionary<string, IUserProperty>.this[string key]
    {
        get => this[key];
        set => this[key] = value;
    }

    protected override IUserProperty CreateEmpty()
        => new UserProperty();

    protected override string ReadKey(BinaryReader reader)
        => reader.ReadUldString();

    protected override void WriteKey(string key, BinaryWriter writer)
        => writer.WriteUldString(key);

    protected override IUserProperty ReadValue(BinaryReader reader)
    {
        var property = new UserProperty();
        property.Load(reader);
        return property;
    }

    protected override void WriteValue(IUserProperty value, BinaryWriter writer)
        => value.Save(writer);
}

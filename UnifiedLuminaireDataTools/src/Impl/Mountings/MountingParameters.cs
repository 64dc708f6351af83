/*
 * Maps each mounting type to a container of its mounting parameters. The generic dictionary base
 * drives reading and writing, and this class supplies the pieces it calls back into. Keys are
 * stored as enum values. A base value is read by creating a container and loading its distance.
 * Extended values start as a blank container, and its mounting height is read or written through
 * the container's extended methods. The explicit IDictionary indexer forwards to the class's own
 * indexer.
 */
using System.Collections;
using System.Collections.Generic;
using UnifiedLuminaireDataTools.Abstract;
using UnifiedLuminaireDataTools.Abstract.Common;
using UnifiedLuminaireDataTools.Abstract.Mountings;
using UnifiedLuminaireDataTools.Impl.Common;
using OblaNix.Extensions;

namespace UnifiedLuminaireDataTools.Impl.Mountings;
/// <inheritdoc/>
public class MountingParameters : UldDictionaryExtendedBase<UldMountingTypes, IMountingParameterContainer>,
    IMountingParameters
{
    /// <inheritdoc/>
    IMountingParameterContainer IDictionary<UldMountingTypes, IMountingParameterContainer>.this[UldMountingTypes key]
    {
        // Forwards both get and set to the base indexer, so access through the interface sees the
        // same entries.
        get => this[key];
        set => this[key] = value;
    }

    #region Load / Save
    /// <inheritdoc/>
    protected override IMountingParameterContainer CreateEmpty()
    {
        return new MountingParameterContainer();
    }

    /// <inheritdoc/>
    protected override UldMountingTypes ReadKey(BinaryReader reader)
    {
        return reader.ReadEnum<UldMountingTypes>();
    }

    /// <inheritdoc/>
    protected override void WriteKey(UldMountingTypes key, BinaryWriter writer)
    {
        writer.WriteEnum(key);
    }

    /// <inheritdoc/>
    protected override void WriteValue(IMountingParameterContainer value, BinaryWriter writer)
    {
        value.Save(writer);
    }

    /// <inheritdoc/>
    protected override IMountingParameterContainer ReadValue(BinaryReader reader)
    {
        // A new container is made for each entry, so no two keys share one; only the distance is
        // read at this point.
        var mountingParameterContainer = new MountingParameterContainer();
        mountingParameterContainer.Load(reader);
        return mountingParameterContainer;
    }

    /// <inheritdoc/>
    protected override IMountingParameterContainer CreateNewExtendedValue(BinaryReader reader)
    {
        // The reader is not touched here; the blank container gets its height only when
        // ReadExtendedValue calls LoadExtended.
        return CreateEmpty();
    }

    /// <inheritdoc/>
    protected override void ReadExtendedValue(IMountingParameterContainer container, BinaryReader reader)
    {
        container.LoadExtended(reader);
    }

    /// <inheritdoc/>
    protected override void WriteExtendedValue(IMountingParameterContainer container, BinaryWriter writer)
    {
        container.SaveExtended(writer);
    }
    #endregion
}

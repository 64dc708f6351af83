/*
 * Holds a default distance and a default mounting height for one mounting type. The distance is
 * read and written by the base Load/Save pair, and the height by the extended pair, so each half
 * must be handled where its section sits in the stream.
 */
using UnifiedLuminaireDataTools.Abstract.Mountings;
using UnifiedLuminaireDataTools.Impl.Common;

namespace UnifiedLuminaireDataTools.Impl.Mountings;
/// <inheritdoc/>
public class MountingParameterContainer : ItemExtendedBase, IMountingParameterContainer
{
    /// <inheritdoc/>
    public double DefaultDistance { get; set; }

    /// <inheritdoc/>
    public double DefaultMountingHeight { get; set; }

    /// <inheritdoc/>
    public override void Load(BinaryReader reader)
    {
        DefaultDistance = reader.ReadDouble();
    }

    /// <inheritdoc/>
    public override void Save(BinaryWriter writer)
    {
        writer.Write(DefaultDistance);
    }

    /// <inheritdoc/>
    public override void LoadExtended(BinaryReader reader)
    {
        // Only the height is read here, so a container filled by Load alone keeps its height at 0
        // until this runs.
        DefaultMountingHeight = reader.ReadDouble();
    }

    /// <inheritdoc/>
    public override void SaveExtended(BinaryWriter writer)
    {
        writer.Write(DefaultMountingHeight);
    }
}

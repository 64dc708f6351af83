using UnifiedLuminaireDataTools.Abstract.Common;

namespace UnifiedLuminaireDataTools.Abstract;

/// <summary>
/// Version of a ULD item, kept in its VersionInfo stream.
/// </summary>
public interface IUldVersion : IContainer
{
    int Major { get; }

    int Minor { get; }

    bool IsLower(IUldVersion other);
}

namespace UnifiedLuminaireDataTools.Abstract.Common;

/// <summary>
/// A ULD item: a storage with a class id, a VersionInfo stream and a CONTENTS stream.
/// </summary>
public interface IUldItem
{
    Guid Clsid { get; }

    IUldVersion Version { get; }
}

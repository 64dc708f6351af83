using UnifiedLuminaireDataTools.Impl.Common;

namespace UnifiedLuminaireDataTools.Abstract;

/// <summary>
/// ULD format versions and defaults.
/// </summary>
public static class ConstantValues
{
    public static readonly IUldVersion UldVersion_1_1 = new UldVersion(1, 1);
    public static readonly IUldVersion UldVersion_1_2 = new UldVersion(1, 2);
    public static readonly IUldVersion UldVersion_1_3 = new UldVersion(1, 3);
    public static readonly IUldVersion UldVersion_1_4 = new UldVersion(1, 4);
    public static readonly IUldVersion UldVersion_1_5 = new UldVersion(1, 5);
    public static readonly IUldVersion UldVersion_1_6 = new UldVersion(1, 6);
    public static readonly IUldVersion UldVersion_1_7 = new UldVersion(1, 7);
    public static readonly IUldVersion UldVersion_1_8 = new UldVersion(1, 8);
    public static readonly IUldVersion UldVersion_1_10 = new UldVersion(1, 10);
    public static readonly IUldVersion UldVersion_1_13 = new UldVersion(1, 13);
    public static readonly IUldVersion UldVersion_1_18 = new UldVersion(1, 18);

    /// <summary>
    /// The version every item is raised to when it is saved with the current layout.
    /// </summary>
    public static readonly IUldVersion UldVersion_Current = UldVersion_1_18;

    /// <summary>
    /// Time stamps are stored as seconds since this moment.
    /// </summary>
    public static readonly DateTime DefaultLampTimestamp = new(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);
}

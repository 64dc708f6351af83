using System.Configuration;

namespace StandardOfflinePlugin.Properties
{
  /// <summary>
  /// The user's choices kept between runs: the last region (node id, 0 for all) and the last
  /// database (label).
  /// </summary>
  internal sealed class Settings : ApplicationSettingsBase
  {
    public static Settings Default { get; } = (Settings)Synchronized(new Settings());

    [UserScopedSetting]
    [DefaultSettingValue("0")]
    public int LastRegion
    {
      get { return (int)this["LastRegion"]; }
      set { this["LastRegion"] = value; }
    }

    [UserScopedSetting]
    [DefaultSettingValue("")]
    public string LastDatabase
    {
      get { return (string)this["LastDatabase"]; }
      set { this["LastDatabase"] = value; }
    }
  }
}

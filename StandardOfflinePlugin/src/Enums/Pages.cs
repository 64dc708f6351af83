/*
 * Names the pages the plugin can show: search, details, update and manufacturer.
 */
namespace StandardOfflinePlugin.Enums
{
  public enum Pages
  {
    Search,
    Details,
    Update,
    Manufacturer,
  }
}

/*
 * Names the places a version can come from: none, the catalogue only, or the database with a
 * fallback.
 */
namespace StandardOfflinePlugin.Models
{
  public enum VersionSources
  {
    None,

    CatalogueOnly,

    DatabaseWithFallBack
  }
}

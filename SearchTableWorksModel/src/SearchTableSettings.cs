using System.IO;

namespace SearchTableWorksModel
{
    /// <summary>
    /// Settings shared by every search table manager of the process.
    /// </summary>
    public class SearchTableSettings
    {
        public static SearchTableSettings Instance { get; } = new SearchTableSettings();

        /// <summary>
        /// The folder additional files are extracted to; the default of the DefaultDirectory
        /// setting.
        /// </summary>
        public string ExtractedFilesFolder { get; set; } = Path.Combine(Path.GetTempPath(), "ExtractedFiles");
    }
}

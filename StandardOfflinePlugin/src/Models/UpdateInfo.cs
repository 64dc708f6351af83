/*
 * One row of database update state, filled by UpdatePageViewModel and shown through its Updates
 * list.
 */
namespace StandardOfflinePlugin.Models
{
    public class UpdateInfo
    {
        public string Name { get; set; }
        public string Date { get; set; }
        public bool IsAvailable { get; set; }
        public long UpdateSize { get; set; }
        public string Path { get; set; }
        public string UpdateIndexUrl { get; set; }
    }
}

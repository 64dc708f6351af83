using System.Collections.Generic;

namespace SearchTableWorksModel
{
    /// <summary>
    /// The content of DatabaseInfo.json beside a catalogue: its display name per language id.
    /// </summary>
    public class DatabaseInfo
    {
        public Dictionary<int, string> DatabaseLabel { get; set; }
    }
}

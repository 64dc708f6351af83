using Structure;

namespace EcrionReporter.Structure
{
    /// <summary>The catalogue and the language of the data sheet being filled.</summary>
    public static class DatabaseInfos
    {
        public static DBA Dba { get; set; }

        public static int LangId { get; set; }
    }
}

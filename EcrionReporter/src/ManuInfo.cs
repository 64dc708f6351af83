/*
 * Filled by FactoryManuInfo.CreateManuInfo, each value from the catalogue's first manufacturer
 * entry or else the caller's fallback.
 */
namespace EcrionReporter
{
    /// <summary>The manufacturer shown on a data sheet.</summary>
    public class ManuInfo
    {
        public string Name { get; set; }

        public string Adress { get; set; }

        public string Mail { get; set; }

        public string Url { get; set; }

        public string DbVersion { get; set; }

        public byte[] Logo { get; set; }
    }
}

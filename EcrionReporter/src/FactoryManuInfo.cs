using System.Linq;
using Landeno.Data.OleDatabases;
using Structure;

namespace EcrionReporter
{
    public class FactoryManuInfo
    {
        /// <summary>
        /// The first manufacturer entry of the catalogue, with the database version in the data
        /// sheet's language; each value the catalogue leaves empty (or all, without an entry) comes
        /// from the fallback. Null when neither gives one.
        /// </summary>
        public ManuInfo CreateManuInfo(DBA dba, int lcid, ManuInfoFallback fallback)
        {
            var info = dba?.GetManufacturerInfoList().FirstOrDefault();
            if (info == null && fallback == null)
            {
                return null;
            }

            return new ManuInfo
            {
                Name = Either(info?.Name, fallback?.Name),
                Adress = Either(info?.Adress, fallback?.Adress),
                Mail = Either(info?.Mail, fallback?.Mail),
                Url = Either(info?.Url, fallback?.Url),
                DbVersion = Either(info?.GetDBVersion(lcid), fallback?.DbVersion),
                Logo = info?.Logo?.BinaryContent ?? fallback?.Logo
            };
        }

        private static string Either(string value, string fallback)
        {
            return string.IsNullOrEmpty(value) ? fallback : value;
        }
    }
}

using System;
using System.Linq;
using Microsoft.Win32;

namespace Landeno.PlugInComponents.RegistryManager
{
    /// <summary>
    /// Reads what the setup of an offline catalogue wrote into the machine's registry under its
    /// setup GUID:
    /// HKEY_LOCAL_MACHINE\SOFTWARE\RalneRen PlugIns\{SetupGuid} with the value CatalogueUpdateInfo,
    /// and one subkey per installed database under Databases\&lt;name&gt; with the values Label,
    /// DatabasePath and DatabaseUpdateIndex. Databases are listed in the order of their subkey
    /// names.
    /// </summary>
    public class RegistryManager
    {
        public const string PlugInsKey = @"SOFTWARE\RalneRen PlugIns";

        private readonly string _setupGuid;

        public RegistryManager(string setupGuid)
        {
            _setupGuid = setupGuid;
        }

        /// <summary>
        /// The registered catalogue. Throws ArgumentException when nothing is registered for the
        /// setup GUID or no database is registered with it.
        /// </summary>
        public RegistryCatalogueInfo GetCatalogueInfo()
        {
            using (var setupKey = Registry.LocalMachine.OpenSubKey(PlugInsKey + "\\" + new Guid(_setupGuid).ToString("B")))
            {
                if (setupKey == null)
                {
                    throw new ArgumentException($"No catalogue is registered for setup {_setupGuid}.");
                }

                var info = new RegistryCatalogueInfo { CatalogueUpdateInfo = setupKey.GetValue("CatalogueUpdateInfo") as string };
                using (var databasesKey = setupKey.OpenSubKey("Databases"))
                {
                    foreach (var name in databasesKey?.GetSubKeyNames().OrderBy(n => n, StringComparer.Ordinal) ?? Enumerable.Empty<string>())
                    {
                        using (var databaseKey = databasesKey.OpenSubKey(name))
                        {
                            info.Databases.Add(new RegistryDatabaseInfo
                            {
                                Label = databaseKey.GetValue("Label") as string,
                                DatabasePath = databaseKey.GetValue("DatabasePath") as string,
                                DatabaseUpdateIndex = databaseKey.GetValue("DatabaseUpdateIndex") as string,
                            });
                        }
                    }
                }

                if (info.Databases.Count == 0)
                {
                    throw new ArgumentException($"No catalogue database is registered for setup {_setupGuid}.");
                }

                return info;
            }
        }
    }
}

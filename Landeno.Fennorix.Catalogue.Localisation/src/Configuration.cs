using System;
using System.Collections.Generic;

namespace Landeno.Fennorix.Catalogue.Localisation
{
    /// <summary>
    /// Values are static and mutable, so changes apply to every caller that reads them after the
    /// change, and instances already built keep what they read.
    /// </summary>
    public static class Configuration
    {

        /// <summary>
        /// Short Manufacturername that will be used to distinguish the light catalogue application first section
        /// </summary>
        public static string ManufacturerName = "Cynevia";

        /// <summary>
        /// Short Manufacturer name according to column 17 in OPK file 
        /// </summary>
        public static string OpkName = "CYNEVIA";

        /// <summary>
        /// List of languages, the configuration file reads as allowed
        /// </summary>
        public static IList<int> Languages = new int[] { 2057, 1053 };

        /// <summary>
        /// The interval for which the Manager should check for Update files.
        /// </summary>
        public static TimeSpan UpdateCheckInterval = new TimeSpan(0, 10, 0);
    }
}

using System;

namespace Landeno.Common
{
    public static class UrlRandomizer
    {
        /// <summary>
        /// A GET parameter with a new random value on each call, appended to a URL so that no cache on
        /// the way hands back an old copy of the file.
        /// </summary>
        public static string RandomGetParam
        {
            get { return "?random=" + Guid.NewGuid().ToString("N"); }
        }
    }
}

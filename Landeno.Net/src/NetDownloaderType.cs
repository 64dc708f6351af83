using System;

namespace Landeno.Net
{
    /// <summary>
    /// The <see cref="IDownloader"/> types that callers create with Activator.CreateInstance.
    /// </summary>
    public static class NetDownloaderType
    {
        public static readonly Type Default = typeof(WebClientDownloader);
    }
}

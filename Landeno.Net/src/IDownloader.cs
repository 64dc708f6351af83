using System;

namespace Landeno.Net
{
    /// <summary>
    /// Downloads a file in the background and raises <see cref="DownloadCompleted"/> when it is done or has failed.
    /// </summary>
    public interface IDownloader
    {
        event EventHandler<NetDownloaderCompletedEventArgs> DownloadCompleted;
        void DownloadStreamAsync(string url);
        void CancelDownloadAsync();
    }
}

/*
 * Adapts WebClient's event model to IDownloader. DownloadStreamAsync starts a byte download, and
 * its completion becomes a single DownloadCompleted event carrying either an error or a memory
 * stream over the bytes.
 */
using System;
using System.IO;
using System.Net;

namespace Landeno.Net
{
    /// <summary>
    /// Downloads over HTTP with the framework's WebClient.
    /// </summary>
    public class WebClientDownloader : IDownloader
    {
        private readonly WebClient _webClient = new WebClient();

        public WebClientDownloader()
        {
            _webClient.DownloadDataCompleted += OnDownloadDataCompleted;
        }

        public event EventHandler<NetDownloaderCompletedEventArgs> DownloadCompleted;

        public void DownloadStreamAsync(string url)
        {
            // new Uri throws on a malformed url before any download starts. One WebClient serves
            // every call, and it refuses a second download while one is still running.
            _webClient.DownloadDataAsync(new Uri(url));
        }

        public void CancelDownloadAsync()
        {
            _webClient.CancelAsync();
        }

        private void OnDownloadDataCompleted(object sender, DownloadDataCompletedEventArgs e)
        {
            // A cancelled download with no other error is reported as OperationCanceledException,
            // so subscribers only need to check the error.
            var error = e.Error ?? (e.Cancelled ? new OperationCanceledException() : null);
            // Result is read only when there is no error, because WebClient throws when Result is
            // read after a failure or cancellation.
            DownloadCompleted?.Invoke(this, new NetDownloaderCompletedEventArgs(error, error == null ? new MemoryStream(e.Result) : null));
        }
    }
}

using System;
using System.IO;

namespace Landeno.Net
{
    public class NetDownloaderCompletedEventArgs : EventArgs
    {
        public NetDownloaderCompletedEventArgs(Exception error, Stream streamResult)
        {
            Error = error;
            StreamResult = streamResult;
        }

        /// <summary>
        /// Why the download failed or was cancelled; null when it succeeded.
        /// </summary>
        public Exception Error { get; }

        /// <summary>
        /// The downloaded content; null when the download failed.
        /// </summary>
        public Stream StreamResult { get; }
    }
}

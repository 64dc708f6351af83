/*
 * Checks in the background whether a newer catalogue release or a relevant database update is
 * published, by downloading two index files and reporting the result through the IsUpdateAvailable
 * event. CheckForDatabaseUpdate starts RunUpdateCheck on a task, which starts both downloads and
 * then waits up to 30 seconds. The two completion handlers deserialize their files and report as
 * results arrive. The handlers share _updateCheckFaulted with RunUpdateCheck so that a null ("not
 * possible") result is reported when neither download succeeded. _updateFound and the current
 * cancellation source decide whether a result still reaches subscribers.
 */
using System;
using System.Linq;
using System.Net.Http.Headers;
using System.Threading;
using System.Threading.Tasks;
using Landeno.Catalogues.Update;
using Landeno.Catalogues.UpdateDetection.Resources;
using Landeno.Common;
using Landeno.Data.OleDatabases;
using Dial.IO;
using Landeno.Net;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Logging.Abstractions;

namespace Landeno.Catalogues.UpdateDetection
{
    public class UriBasedUpdateDetector : IUpdateDetector
    {
        private readonly string _databaseUpdateIndexUri;
        private readonly string _catalogueUpdateIndexUri;
        private readonly string _catalogueVersion;
        private readonly ILogger _logger;
        /// <summary>
        /// Cleared by either completion handler once its download finishes without error, even if
        /// deserializing the file then fails; set again at the start of each check.
        /// </summary>
        private bool _updateCheckFaulted = true;

        private CancellationTokenSource _updateCheckCts;
        /// <summary>
        /// Once set, every later result is suppressed; nothing in this class resets it.
        /// </summary>
        private bool _updateFound;

        /// <summary>
        /// Must implement IDownloader and have a parameterless constructor, since RunUpdateCheck
        /// creates it through Activator.CreateInstance and a cast.
        /// </summary>
        private readonly Type _downloaderType = NetDownloaderType.Default;

        public IDatabaseMetadataReader MetadataReader { get; set; }

        /// <summary>
        /// Logs go to NullLogger unless the logger overload replaces it.
        /// </summary>
        public UriBasedUpdateDetector(string databaseUpdateIndexUri, string catalogueUpdateIndexUri, IDatabaseMetadataReader metadataReader, string catalogueVersion)
        {
            _databaseUpdateIndexUri = databaseUpdateIndexUri;
            _catalogueUpdateIndexUri = catalogueUpdateIndexUri;
            _catalogueVersion = catalogueVersion;
            _logger = NullLogger.Instance;
            MetadataReader = metadataReader;
            
        }

        public UriBasedUpdateDetector(string databaseUpdateIndexUri, string catalogueUpdateIndexUri, IDatabaseMetadataReader metadataReader, 
            string catalogueVersion, ILogger logger) : this(databaseUpdateIndexUri, catalogueUpdateIndexUri,
            metadataReader, catalogueVersion)
        {
            _logger = logger;

        }

        public UriBasedUpdateDetector(string databaseUpdateIndexUri, string catalogueUpdateIndexUri, IDatabaseMetadataReader metadataReader,
            string catalogueVersion, ILogger logger, Type downloaderType) : this(databaseUpdateIndexUri, catalogueUpdateIndexUri,
            metadataReader, catalogueVersion, logger)
        {
            _downloaderType = downloaderType;
        }

        /// <summary>
        /// True means an update exists, false that the database index lists no relevant update, and
        /// null that detection failed.
        /// </summary>
        public event Action<bool?> IsUpdateAvailable;

        private void OnIsUpdateAvailable(bool? isUpdateAvailable)
        {
            // Example: if the catalogue handler reports true first, a later false from the
            // database handler is dropped here. Results are also dropped after AbortUpdateCheck or
            // once a newer check has replaced the cancellation source.
            if (!_updateFound && _updateCheckCts?.IsCancellationRequested != true)
            {
                if (!isUpdateAvailable.HasValue)
                {
                    _logger.LogError("Update detection was not possible");
                }
                if (isUpdateAvailable == true)
                {
                    _logger.LogDebug("New update detected");
                    _updateFound = true;
                }

                IsUpdateAvailable?.Invoke(isUpdateAvailable);
            }
        }

        [Obsolete("Uses the obsolete BinaryFormatter. Please ensure EnableUnsafeBinaryFormatterSerialization is activated when this method is called", DiagnosticId = "SYSLIB0011", UrlFormat = "https://aka.ms/dotnet-warnings/SYSLIB0011")]
        public void CheckForDatabaseUpdate()
        {
            // Cancelling the previous source stops its wait and silences its late results before
            // the new check starts.
            _updateCheckCts?.Cancel();
            _updateCheckCts = new CancellationTokenSource();
            Task.Factory.StartNew(RunUpdateCheck, _updateCheckCts.Token);
        }

        public void AbortUpdateCheck()
        {
            _updateCheckCts?.Cancel();
        }

        [Obsolete("Uses the obsolete BinaryFormatter. Please ensure EnableUnsafeBinaryFormatterSerialization is activated when this method is called", DiagnosticId = "SYSLIB0011", UrlFormat = "https://aka.ms/dotnet-warnings/SYSLIB0011")]
        private void RunUpdateCheck()
        {
            IDownloader updateInformationDownloader = null;
            IDownloader updateIndexDownloader = null;
            // Captured once, so a later CheckForDatabaseUpdate that replaces the field does not
            // change which token this run waits on.
            var token = _updateCheckCts?.Token ?? CancellationToken.None;

            try
            {
                _updateCheckFaulted = true;
                // RandomGetParam is appended to each index URL.
                var catalogUpdateFileUrl = _catalogueUpdateIndexUri + UrlRandomizer.RandomGetParam;
                updateInformationDownloader = (IDownloader)Activator.CreateInstance(_downloaderType);
                updateInformationDownloader.DownloadCompleted += OnCatalogueUpdateInformationFileCompleted;
                updateInformationDownloader.DownloadStreamAsync(catalogUpdateFileUrl);

                var databaseUpdateFileUrl = _databaseUpdateIndexUri + UrlRandomizer.RandomGetParam;
                updateIndexDownloader = (IDownloader)Activator.CreateInstance(_downloaderType);
                updateIndexDownloader.DownloadCompleted += OnUpdateFileDownloadCompleted;
                updateIndexDownloader.DownloadStreamAsync(databaseUpdateFileUrl);

                // Returns true only if the token is cancelled. Completed downloads do not end the
                // wait, so the method always holds for the full 30 seconds, while the handlers
                // report results during that time.
                if (token.WaitHandle.WaitOne(TimeSpan.FromSeconds(30)))
                {
                    updateIndexDownloader.CancelDownloadAsync();
                    updateInformationDownloader.CancelDownloadAsync();
                    return;
                }

                // Still true only if neither download completed without error within the deadline.
                if (_updateCheckFaulted)
                {
                    OnIsUpdateAvailable(null);
                    updateIndexDownloader.CancelDownloadAsync();
                }
            }
            catch (AggregateException ae)
            {
                // Cancellation is logged and swallowed; any other inner exception is logged and
                // rethrown, which faults the task.
                if (ae.InnerExceptions.All(x => x is TaskCanceledException))
                {
                    _logger.LogInformation("UpdateDetection cancelled.");
                }
                else
                {
                    _logger.LogError(ae, "An error occurred during update detection.");
                    throw;
                }

            }
            catch (Exception ex)
            {
                _logger.LogError(ex, "An error occurred during update detection.");
                throw;
            }
            finally
            {
                // Also covers exceptions thrown before or during the wait, such as a failing
                // downloader construction. After cancellation nothing is reported, because the
                // early return and cancelled results are meant to stay silent.
                if (_updateCheckFaulted && !token.IsCancellationRequested)
                {
                    OnIsUpdateAvailable(null);
                    updateIndexDownloader?.CancelDownloadAsync();
                    updateInformationDownloader?.CancelDownloadAsync();
                }
            }
        }

        [Obsolete("Uses the obsolete BinaryFormatter. Please ensure EnableUnsafeBinaryFormatterSerialization is activated when this method is called", DiagnosticId = "SYSLIB0011", UrlFormat = "https://aka.ms/dotnet-warnings/SYSLIB0011")]
        private void OnCatalogueUpdateInformationFileCompleted(object sender, NetDownloaderCompletedEventArgs args)
        {
            if (args.Error != null)
            {
                return;
            }

            // From here on a null report is no longer possible for this run, even if the file
            // cannot be deserialized.
            _updateCheckFaulted = false;
            CatalogueUpdateReleaseInformation releaseInformation = null;
            try
            {
                releaseInformation =
                    DataStreamUtilities.Deserialize<CatalogueUpdateReleaseInformation>(args.StreamResult);
            }
            catch (Exception ex)
            {
                _logger.LogError(ex, "An error occurred while processing the catalogue update information file.");
            }
            
            if (releaseInformation != null)
            {
                // Only a CompareVersion result of 1 for the released version against
                // _catalogueVersion reports true. Any other result reports nothing, so false can
                // only come from the database index handler.
                var isAleadyUpToDate = FileUtilities.CompareVersion(releaseInformation.Version, _catalogueVersion) == 1;

                if (isAleadyUpToDate)
                {
                    OnIsUpdateAvailable(true);
                }
            }
            
        }

        [Obsolete("Uses the obsolete BinaryFormatter. Please ensure EnableUnsafeBinaryFormatterSerialization is activated when this method is called", DiagnosticId = "SYSLIB0011", UrlFormat = "https://aka.ms/dotnet-warnings/SYSLIB0011")]
        private void OnUpdateFileDownloadCompleted(object sender, NetDownloaderCompletedEventArgs args)
        {

            if (args.Error != null)
            {
                return;
            }

            _updateCheckFaulted = false;
            CatalogueDatabaseUpdateIndex index = null;

            try
            {
                index =
                    DataStreamUtilities.Deserialize<CatalogueDatabaseUpdateIndex>(args.StreamResult);
            }
            catch (Exception ex)
            {
                _logger.LogError(ex, "An error occurred while processing the update file.");
            }

            if (index != null)
            {
                // RelevantUpdates gets the catalogue version and the database timestamp; a
                // non-null result means an update exists, and null reports false.
                var timestamp = MetadataReader.GetTimestamp();
                var updateInformation = index.RelevantUpdates(_catalogueVersion, timestamp);
                var newUpdateFound = updateInformation != null;

                OnIsUpdateAvailable(newUpdateFound);
            }
        }
    }


}

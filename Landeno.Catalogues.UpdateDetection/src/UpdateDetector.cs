/*
 * Checks in the background whether the update server offers a newer catalogue release or database
 * updates the local database lacks, and reports the result through IsUpdateAvailable.
 * CheckForDatabaseUpdate starts RunUpdateCheck, which starts two downloads and then waits. The
 * completion handlers deserialise the BinaryFormatter files and set the shared flags and update
 * type. If the wait ends with neither download arrived, null is reported.
 */
using System;
using System.Linq;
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
    public class UpdateDetector : IUpdateDetector
    {
        private readonly string _manufName;
        private readonly string _databasePath;
        private readonly string _productVersion;
        private readonly ILogger _logger;

        /// <summary>
        /// Created twice per check with Activator.CreateInstance, so it needs a public
        /// parameterless constructor and must implement IDownloader.
        /// </summary>
        private readonly Type _downloaderType = NetDownloaderType.Default;

        private CancellationTokenSource _updateCheckCts;
        private bool _updateFound;
        /// <summary>
        /// Set at the start of each run and cleared by whichever download completes without error;
        /// still true after the wait means neither file arrived.
        /// </summary>
        private bool _updateCheckFaulted = true;

        /// <summary>
        /// Set by whichever handler finds an update, so when both do it holds the one that ran
        /// last.
        /// </summary>
        private UpdateType _updateType = UpdateType.None;

        /// <summary>
        /// Must end in a slash, since the opk name and file name are appended to it directly.
        /// </summary>
        public static string UpdateServerUri { get; set; } = "http://www.catalogue-plugins.example/";

        /// <summary>
        /// Without a logger NullLogger is used, so nothing is logged; without a downloader type
        /// NetDownloaderType.Default is used.
        /// </summary>
        public UpdateDetector(string opkName, string databasePath, string catalogueVersion)
        {
            _manufName = opkName;
            _databasePath = databasePath;
            _productVersion = catalogueVersion;
            _logger = NullLogger.Instance;
        }

        public UpdateDetector(string opkName, string databasePath, string catalogueVersion, Type downloaderType)
        {
            _manufName = opkName;
            _databasePath = databasePath;
            _productVersion = catalogueVersion;
            _logger = NullLogger.Instance;
            _downloaderType = downloaderType;
        }

        /// <summary>
        /// The logger must not be null, as every log call uses it without a check.
        /// </summary>
        public UpdateDetector(string opkName, string databasePath, string catalogueVersion, ILogger logger)
        {
            _manufName = opkName;
            _databasePath = databasePath;
            _productVersion = catalogueVersion;
            _logger = logger;
        }

        public UpdateDetector(string opkName, string databasePath, string catalogueVersion, ILogger logger,
            Type downloaderType)
        {
            _manufName = opkName;
            _databasePath = databasePath;
            _productVersion = catalogueVersion;
            _logger = logger;
            _downloaderType = downloaderType;
        }

        /// <summary>
        /// Raised with true for an update, false when the database index lists none that apply, and
        /// null when neither file arrived; a false from the index can be followed by a true from
        /// the release file.
        /// </summary>
        public event Action<bool?> IsUpdateAvailable;

        private void OnIsUpdateAvailable(bool? isUpdateAvailable)
        {
            // Never reset, so after one true this instance drops every later result, from this
            // check and from later ones.
            if (!_updateFound)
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
            // Cancels a running check's wait, then creates the source the new run reads from the
            // field.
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

            try
            {
                _updateCheckFaulted = true;
                var catalogUpdateFileUrl = UpdateServerUri + _manufName +
                                           "/CatalogueUpdateInformation.bin";
                // Keeps caches from serving an old file: the URL ends in
                // "/CatalogueUpdateInformation.bin?random=" and 32 hex digits.
                catalogUpdateFileUrl += UrlRandomizer.RandomGetParam;

                // A type that is not an IDownloader fails this cast; the exception is logged and
                // rethrown, and the finally block raises null.
                updateInformationDownloader = (IDownloader) Activator.CreateInstance(_downloaderType);
                updateInformationDownloader.DownloadCompleted += OnCatalogueUpdateInformationFileCompleted;

                var databaseUpdateFileUrl = UpdateServerUri + _manufName +
                                            "/CatalogueDatabaseUpdateIndex.bin";
                databaseUpdateFileUrl += UrlRandomizer.RandomGetParam;

                updateIndexDownloader = (IDownloader) Activator.CreateInstance(_downloaderType);
                updateIndexDownloader.DownloadCompleted += OnUpdateFileDownloadCompleted;

                updateInformationDownloader.DownloadStreamAsync(catalogUpdateFileUrl);
                updateIndexDownloader.DownloadStreamAsync(databaseUpdateFileUrl);

                // Blocks this task for at most 30 seconds; cancelling ends the wait with an
                // AggregateException holding a TaskCanceledException.
                Task.Delay(TimeSpan.FromSeconds(30), _updateCheckCts.Token).Wait();
            }
            catch (AggregateException ae)
            {
                // Only a cancelled wait is expected; anything else is logged and rethrown, which
                // faults the background task.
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
                // Null is raised only when no download completed without error and the check was
                // not cancelled; downloads still running are then cancelled.
                if (_updateCheckFaulted && _updateCheckCts?.IsCancellationRequested != true)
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

            // Cleared before the stream is read, so a file that arrives but cannot be deserialised
            // still counts as reached and raises nothing.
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
                // CompareVersion gives 1 only for a newer published release: 2.1 against installed
                // 2.0.5 differs first in the second part, 1 against 0, so an update is reported;
                // an equal or older release raises nothing.
                var isAleadyUpToDate = FileUtilities.CompareVersion(releaseInformation.Version, _productVersion) == 1;

                if (isAleadyUpToDate)
                {
                    _updateType = UpdateType.Catalogue;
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
                var catalogVersion = _productVersion;
                var metadataReader = new DxbMetadataReader(_databasePath);
                var databaseTimestamp = metadataReader.GetTimestamp();
                // E.g. with database timestamp 100 and catalogue version 1.5, an update of
                // timestamp 120 needing 2.0 is skipped and one of 90 is already present, so the
                // result is null and false is raised.
                var updateInformation = index.RelevantUpdates(catalogVersion, databaseTimestamp);

                var newUpdateFound = updateInformation != null;

                if (newUpdateFound) _updateType = UpdateType.Database;
                OnIsUpdateAvailable(newUpdateFound);
            }
        }

        /// <summary>
        /// None until a handler finds an update; a new check does not reset it.
        /// </summary>
        public UpdateType GetUpdateType()
        {
            return _updateType;
        }

    }
}

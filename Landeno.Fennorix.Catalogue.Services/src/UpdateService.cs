/*
 * Runs catalogue update checks on a thread-pool timer. StartUpdater replaces any running timer
 * with one that fires at once and then every configured interval. Each tick builds a fresh
 * UpdateDetector, records it under _lock so StopCheckingForUpdates can abort it, and starts the
 * check. When the detector reports an update, its type is stored in UpdateType and passed to
 * UpdateFound. _lock guards the timer and current-detector fields, which the caller and the timer
 * callbacks share.
 */
using System;
using System.Reflection;
using System.Threading;
using Landeno.Catalogues.UpdateDetection;
using Landeno.Fennorix.Catalogue.Localisation;

namespace Landeno.Fennorix.Catalogue.Services
{
    /// <summary>
    /// Looks for a newer catalogue program or database on the update server
    /// (UpdateDetector.UpdateServerUri) for the manufacturer's catalogue: once when started and
    /// then every Configuration.UpdateCheckInterval until stopped.
    /// </summary>
    public class UpdateService : IDisposable
    {
        private readonly IDatabaseAccessService _databaseAccess;
        private readonly object _lock = new object();
        private Timer _timer;
        private UpdateDetector _detector;

        /// <summary>Raised on the checking thread when a check finds an update.</summary>
        public event Action<UpdateType> UpdateFound;

        /// <summary>
        /// Stays None until a check reports an update, and a later check that finds nothing does
        /// not reset it.
        /// </summary>
        public UpdateType UpdateType { get; private set; } = UpdateType.None;

        /// <summary>
        /// Falls back to this library's assembly when GetEntryAssembly returns null. Each tick
        /// reads the value when it builds its detector, so a change affects only later checks.
        /// </summary>
        public string CatalogueVersion { get; set; } =
            (Assembly.GetEntryAssembly() ?? typeof(UpdateService).Assembly).GetName().Version.ToString();

        public UpdateService(IDatabaseAccessService databaseAccess)
        {
            _databaseAccess = databaseAccess;
        }

        public void StartUpdater()
        {
            lock (_lock)
            {
                // Stopping first leaves only one timer even when StartUpdater is called twice. The
                // lock is reentrant, so the nested lock inside StopCheckingForUpdates does not
                // block.
                StopCheckingForUpdates();
                // A due time of zero runs the first check right away on a pool thread. The timer
                // does not wait for a callback to finish, so a slow check can overlap the next
                // tick.
                _timer = new Timer(_ => CheckForUpdate(), null, TimeSpan.Zero, Configuration.UpdateCheckInterval);
            }
        }

        public void StopCheckingForUpdates()
        {
            lock (_lock)
            {
                _timer?.Dispose();
                _timer = null;
                // Only the detector recorded by the most recent tick is aborted.
                _detector?.AbortUpdateCheck();
            }
        }

        private void CheckForUpdate()
        {
            var detector = new UpdateDetector(Configuration.OpkName, _databaseAccess.PathToDatabase, CatalogueVersion);
            detector.IsUpdateAvailable += available =>
            {
                // Only an exact true result records an update; any other result leaves UpdateType
                // as it was.
                if (available == true)
                {
                    // Reads from the detector that reported, not from _detector, which a later
                    // tick may already have replaced.
                    UpdateType = detector.GetUpdateType();
                    UpdateFound?.Invoke(UpdateType);
                }
            };
            lock (_lock)
            {
                // Recorded before the check starts, so a concurrent StopCheckingForUpdates can
                // reach it.
                _detector = detector;
            }
#pragma warning disable CS0618
            detector.CheckForDatabaseUpdate();
#pragma warning restore CS0618
        }

        public void Dispose()
        {
            StopCheckingForUpdates();
        }
    }
}

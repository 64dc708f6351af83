using System;
using Landeno.Catalogues.PeripheryObserver;
using Landeno.Catalogues.PeripheryObserver.PeripheryWatchers;

namespace Landeno.Fennorix.Catalogue.Services
{
    /// <summary>
    /// Watches whether the RalneRen lighting design program runs (its process, checked every
    /// second), so luminaires are only sent to it while it is open.
    /// </summary>
    public class RalnerenService
    {
        private readonly TimedNotifyer _notifyer = new TimedNotifyer();

        public event Action<bool> RalnerenRunningChanged;

        public bool IsRalnerenRunning { get; private set; }

        public RalnerenService()
        {
            _notifyer.SetPeripheryWatcher(new RalnerenWatcher());
            _notifyer.PeripheryChanged += (sender, args) =>
            {
                var running = args.PeripheryState == PeripheryState.Connected;
                if (running != IsRalnerenRunning)
                {
                    IsRalnerenRunning = running;
                    RalnerenRunningChanged?.Invoke(running);
                }
            };
            _notifyer.Start();
        }
    }
}

using System.Threading;
using Landeno.Catalogues.PeripheryObserver.EventArgs;

namespace Landeno.Catalogues.PeripheryObserver
{
    /// <summary>
    /// Asks its watcher every IntervalMilliSeconds, on a timer thread, and raises PeripheryChanged
    /// with the first state and then each time the state differs from the one before.
    /// </summary>
    public class TimedNotifyer
    {
        public delegate void PeripheryChangedEventHandler(object sender, PeripheryNotificationEventArgs args);

        private readonly object _lock = new object();
        private IPeripheryWatcher _watcher;
        private Timer _timer;
        private PeripheryState? _lastState;

        public event PeripheryChangedEventHandler PeripheryChanged;

        public int IntervalMilliSeconds { get; set; } = 1000;

        public void SetPeripheryWatcher(IPeripheryWatcher watcher)
        {
            _watcher = watcher;
        }

        public void Start()
        {
            _timer = new Timer(_ => Check(), null, 0, IntervalMilliSeconds);
        }

        private void Check()
        {
            // A check that is still running makes the next tick wait, so states arrive in order.
            lock (_lock)
            {
                var state = _watcher?.GetState() ?? PeripheryState.NotExisting;
                if (state == _lastState)
                {
                    return;
                }

                _lastState = state;
                PeripheryChanged?.Invoke(this, new PeripheryNotificationEventArgs(state));
            }
        }
    }
}

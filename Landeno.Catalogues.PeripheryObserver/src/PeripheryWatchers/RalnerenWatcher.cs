using System;
using System.Diagnostics;

namespace Landeno.Catalogues.PeripheryObserver.PeripheryWatchers
{
    /// <summary>
    /// Watches the RalneRen lighting design program: Connected while a process of it runs,
    /// NotExisting otherwise, Error when the processes cannot be listed.
    /// </summary>
    public class RalnerenWatcher : IPeripheryWatcher
    {
        public const string ProcessName = "RalneRen";

        public PeripheryState GetState()
        {
            try
            {
                var processes = Process.GetProcessesByName(ProcessName);
                foreach (var process in processes)
                {
                    process.Dispose();
                }

                return processes.Length > 0 ? PeripheryState.Connected : PeripheryState.NotExisting;
            }
            catch (Exception)
            {
                return PeripheryState.Error;
            }
        }
    }
}

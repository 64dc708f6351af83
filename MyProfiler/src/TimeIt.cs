using System.Collections.Generic;
using System.Diagnostics;

namespace MyProfiler
{
    /// <summary>
    /// Named stopwatches, held statically for the life of the process. Starting a name again adds
    /// to its elapsed time.
    /// </summary>
    public static class TimeIt
    {
        static readonly Dictionary<string, Stopwatch> Result = new Dictionary<string, Stopwatch>();

        public static void Start(string name)
        {
            lock (Result)
            {
                if (!Result.ContainsKey(name))
                    Result.Add(name, new Stopwatch());
                Result[name].Start();
            }
        }

        public static void Stop(string name)
        {
            lock (Result)
            {
                if (Result.ContainsKey(name))
                    Result[name].Stop();
            }
        }
    }
}

/*
 * Keeps named stopwatches in one static dictionary for rough timing. Start creates a stopwatch on
 * first use and starts it, and Stop halts it. The Show methods report elapsed milliseconds in a
 * message box and reset what they report. Time adds up over repeated Start and Stop calls until a
 * reset.
 */
using System.Collections.Generic;
using System.Diagnostics;
using System.Text;
using System.Windows.Forms;

namespace NewDatabaseSupport
{
    public static class TimeIt
    {
        #region Fields

        static readonly Dictionary<string, Stopwatch> Result = new Dictionary<string, Stopwatch>();

        #endregion

        #region Public Methods

        public static void Clear()
        {
            Result.Clear();
        }
        /// <summary>
        /// Zeros each stopwatch but keeps the names; Clear drops the names too.
        /// </summary>
        public static void Reset()
        {
            foreach (var element in Result)
            {
                element.Value.Reset();
            }
        }

        public static void Reset(string name)
        {
            // Creates the entry, so a later Start, Stop or Show finds it.
            if (!Result.ContainsKey(name))
            {
                Stopwatch sw = new Stopwatch();
                Result.Add(name, sw);
            }
            Result[name].Reset();
        }

        public static void Start(string name)
        {
            if (!Result.ContainsKey(name))
            {
                Stopwatch sw = new Stopwatch();
                Result.Add(name, sw);
            }
            Result[name].Start();
        }

        public static void Stop(string name)
        {
            // Unknown names are ignored.
            if (Result.ContainsKey(name))
                Result[name].Stop();
        }
        public static void StopAndShow(string name)
        {
            if (Result.ContainsKey(name))
            {
                Result[name].Stop();
                MessageBox.Show(string.Format("{0} : {1}ms\r\n", name, Result[name].ElapsedMilliseconds));
                Result[name].Reset();
            }     
        }

        public static void Show()
        {
            StringBuilder sb = new StringBuilder();
            foreach (var element in Result)
            {
                sb.AppendFormat("{0} : {1}ms\r\n", element.Key, element.Value.ElapsedMilliseconds);
                // Reset also stops the stopwatch, so Show halts all of them.
                element.Value.Reset();
            }
            MessageBox.Show(sb.ToString());
        }
        #endregion
    }
}

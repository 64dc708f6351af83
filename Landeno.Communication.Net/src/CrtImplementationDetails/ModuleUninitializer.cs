/*
 * Keeps one shared stack of cleanup handlers and runs them when the application domain unloads or
 * the process exits. AddHandler pushes a handler and the unload callback walks the stack, both
 * under the same static lock, so adding and running never overlap. Enumerating a Stack yields the
 * newest item first, so handlers run in reverse order of registration.
 */
using System;
using System.Runtime.ConstrainedExecution;
using System.Runtime.CompilerServices;
using System.Security;
using System.Security.Permissions;
using System.Threading;

namespace CrtImplementationDetails
{
    internal class ModuleUninitializer : System.Collections.Stack
    {
        private static object _ModuleUninitializer_lock = new object();
        /// <summary>
        /// Created when the type initializes, so the constructor subscribes to the two events once
        /// for the single instance.
        /// </summary>
        internal static ModuleUninitializer _ModuleUninitializer = new ModuleUninitializer();

        [SecuritySafeCritical]
        internal void AddHandler(EventHandler handler)
        {
            bool lock_taken = false;
            RuntimeHelpers.PrepareConstrainedRegions();
            try
            {
                RuntimeHelpers.PrepareConstrainedRegions();
                // The lock_taken flag lets the finally block release the lock only if Enter
                // actually acquired it.
                Monitor.Enter(_ModuleUninitializer_lock, ref lock_taken);
                // Prepares the handler ahead of time so it can run later during unload without
                // needing fresh preparation.
                RuntimeHelpers.PrepareDelegate(handler);
                this.Push(handler);
            }
            finally
            {
                if (lock_taken)
                {
                    Monitor.Exit(_ModuleUninitializer_lock);
                }
            }
        }

        [SecuritySafeCritical]
        private ModuleUninitializer()
        {
            EventHandler eventHandler = new EventHandler(SingletonDomainUnload);
            // The same delegate serves both events, so one callback handles either domain unload
            // or process exit.
            AppDomain.CurrentDomain.DomainUnload += eventHandler;
            AppDomain.CurrentDomain.ProcessExit  += eventHandler;
        }

        [SecurityCritical, PrePrepareMethod]
        private void SingletonDomainUnload(object source, EventArgs arguments)
        {
            bool lock_taken = false;
            RuntimeHelpers.PrepareConstrainedRegions();
            try
            {
                RuntimeHelpers.PrepareConstrainedRegions();
                Monitor.Enter(_ModuleUninitializer_lock, ref lock_taken);
                foreach (EventHandler item in this)
                {
                    item(source, arguments);
                }
            }
            finally
            {
                if (lock_taken)
                {
                    Monitor.Exit(_ModuleUninitializer_lock);
                }
            }
        }
    }
}

/*
 * Turns the shared ProcessorControls.IsSingleCoreMode flag on for the lifetime of an instance: the
 * constructor sets it and Dispose clears it, so it is meant for a using block.
 */
using System;

namespace Structure.ProcessManagement
{
    public class SingleCoreMode : IDisposable
    {
        private readonly bool _throwOnError;

        public SingleCoreMode() : this(true)
        {
        }

        /// <summary>
        /// With throwOnError false, exceptions from setting or clearing the flag are swallowed; the
        /// parameterless constructor passes true.
        /// </summary>
        public SingleCoreMode(bool throwOnError)
        {
            try
            {
                _throwOnError = throwOnError;
                ProcessorControls.IsSingleCoreMode = true;
            }
            catch
            {
                if (_throwOnError)
                    throw;
            }
        }

        public void Dispose()
        {
            try
            {
                // The flag is a plain boolean, so disposing any instance clears it even while
                // another instance is still alive.
                ProcessorControls.IsSingleCoreMode = false;
            }
            catch
            {
                if (_throwOnError)
                    throw;
            }
        }
    }

}

/*
 * Lets subclasses supply only Create; CreateForType forwards the type's short Name, without
 * namespace.
 */
using System;

namespace Landeno.Infrastructure.Logging.Impl
{
    public abstract class AbstractLoggerFactory : MarshalByRefObject, ILoggerFactory
    {
        public abstract ILogger Create(string name);

        public ILogger CreateForType<T>()
        {
            return Create(typeof(T).Name);
        }
    }
}

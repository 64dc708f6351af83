/*
 * Creates a CallbackLogger per requested name, each sending its lines to the one delegate given to
 * this factory.
 */
using System;

namespace Landeno.Infrastructure.Logging.Impl
{
    public class CallbackLoggerFactory : AbstractLoggerFactory
    {
        private readonly Action<string> _callback;

        public CallbackLoggerFactory(Action<string> callback)
        {
            _callback = callback;
        }

        public override ILogger Create(string name)
        {
            return new CallbackLogger(name, _callback);
        }
    }
}

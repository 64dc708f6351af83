/*
 * Builds a CompositeLogger whose inner loggers come from a fixed list of factories, creating one
 * new logger per factory on each Create call.
 */
using System.Collections.Generic;
using System.Linq;

namespace Landeno.Infrastructure.Logging.Impl
{
    public class CompositeLoggerFactory : AbstractLoggerFactory
    {
        private readonly ILoggerFactory[] _innerFactories;

        public CompositeLoggerFactory(IEnumerable<ILoggerFactory> innerFactories)
        {
            _innerFactories = innerFactories.ToArray();
        }

        public CompositeLoggerFactory(IEnumerable<ILoggerFactory> innerFactories, ILogger alwaysInvolved)
        {
            // The extra logger is wrapped in SingleLoggerInstanceFactory and placed first, so it
            // receives each message before the loggers from the other factories.
            var loggerFactories = new List<ILoggerFactory>
            {
                new SingleLoggerInstanceFactory(alwaysInvolved)
            };
            loggerFactories.AddRange(innerFactories);
            _innerFactories = loggerFactories.ToArray();
        }

        public override ILogger Create(string name)
        {
            return new CompositeLogger(name, _innerFactories.Select(x => x.Create(name)).ToArray());
        }
    }
}

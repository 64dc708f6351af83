/*
 * Wraps each logger from an inner factory in a VerbosityFilterLogger with one fixed limit, so
 * every logger it creates applies the same debug cutoff. Naming stays with the inner factory on
 * both creation paths.
 */
namespace Landeno.Infrastructure.Logging.Impl
{
    public class VerbosityFilterFactory : ILoggerFactory
    {
        private readonly ILoggerFactory _inner;
        private readonly DebugVerbosity _verbosity;

        public VerbosityFilterFactory(ILoggerFactory inner, DebugVerbosity verbosity)
        {
            _verbosity = verbosity;
            _inner = inner;
        }

        public ILogger Create(string name)
        {
            return new VerbosityFilterLogger(_inner.Create(name), _verbosity);
        }

        /// <summary>
        /// Delegating to the inner CreateForType keeps whatever name the inner factory derives from
        /// the type.
        /// </summary>
        public ILogger CreateForType<T>()
        {
            return new VerbosityFilterLogger(_inner.CreateForType<T>(), _verbosity);
        }
    }
}

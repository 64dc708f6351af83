/*
 * Builds named loggers, either from a string or from a type argument.
 */
namespace Landeno.Infrastructure.Logging
{
    public interface ILoggerFactory
    {
        ILogger CreateForType<T>();
        ILogger Create(string name);
    }
}

/*
 * Publishes a message through the event aggregator and invokes its handlers directly on the
 * calling thread, without marshalling them elsewhere.
 */
using Caliburn.Micro;
namespace Landeno.Fennorix.Catalogue.ViewModels.Extensions
{
    public static class CaliburnExtensions
    {
        public static void Publish(this IEventAggregator eventAggregator, object message)
        {
            eventAggregator.Publish(message, action =>
            {
                action.Invoke();
            });
        }
    }
}

// Stands in for Caliburn.Micro 3's IEventAggregator: the synchronous Subscribe and
// Publish(message, marshal) that Landeno.Fennorix.Catalogue.ViewModels calls.
using System;

namespace Caliburn.Micro
{
    public interface IEventAggregator
    {
        void Subscribe(object subscriber);

        void Publish(object message, Action<Action> marshal);
    }
}

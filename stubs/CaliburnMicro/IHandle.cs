// Stands in for Caliburn.Micro 3's IHandle<TMessage>: a subscriber of the event aggregator
// receives each published message of type TMessage through Handle.
namespace Caliburn.Micro
{
    public interface IHandle
    {
    }

    public interface IHandle<TMessage> : IHandle
    {
        void Handle(TMessage message);
    }
}

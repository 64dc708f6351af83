// Stands in for Caliburn.Micro 3's EventAggregator: keeps weak references to subscribers and, on
// Publish, hands one action to the marshal that calls Handle(message) on every live subscriber
// implementing IHandle<T> for a T the message is assignable to.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;

namespace Caliburn.Micro
{
    public class EventAggregator : IEventAggregator
    {
        private readonly List<WeakReference> _subscribers = new List<WeakReference>();

        public virtual void Subscribe(object subscriber)
        {
            if (subscriber == null)
                throw new ArgumentNullException(nameof(subscriber));

            lock (_subscribers)
            {
                if (_subscribers.Any(s => ReferenceEquals(s.Target, subscriber)))
                    return;
                _subscribers.Add(new WeakReference(subscriber));
            }
        }

        public virtual void Publish(object message, Action<Action> marshal)
        {
            if (message == null)
                throw new ArgumentNullException(nameof(message));
            if (marshal == null)
                throw new ArgumentNullException(nameof(marshal));

            object[] targets;
            lock (_subscribers)
            {
                _subscribers.RemoveAll(s => !s.IsAlive);
                targets = _subscribers.Select(s => s.Target).Where(t => t != null).ToArray();
            }

            marshal(() =>
            {
                var messageType = message.GetType();
                foreach (var target in targets)
                {
                    var handlers = target.GetType().GetInterfaces()
                        .Where(i => i.IsGenericType && i.GetGenericTypeDefinition() == typeof(IHandle<>)
                                    && i.GetGenericArguments()[0].IsAssignableFrom(messageType));
                    foreach (var handler in handlers)
                    {
                        try
                        {
                            handler.GetMethod("Handle").Invoke(target, new[] { message });
                        }
                        catch (TargetInvocationException e)
                        {
                            // A handler's own exception is rethrown with its original stack trace,
                            // unlike Caliburn.Micro 3, which lets the TargetInvocationException
                            // from the reflective call escape.
                            ExceptionDispatchInfo.Capture(e.InnerException).Throw();
                        }
                    }
                }
            });
        }
    }
}

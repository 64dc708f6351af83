/*
 * Registers a cancel callback and returns TMessage, so calls can be chained.
 */
using System;

namespace Landeno.Fennorix.Catalogue.Services.Notify
{
    public interface ICanBeCanceled<out TMessage>
    {
        TMessage Cancel(Action callback);
    }
}

/*
 * Registers a parameterless No callback and returns TMessage for chaining.
 */
using System;

namespace Landeno.Fennorix.Catalogue.Services.Notify
{
    public interface ICanSayNo<out TMessage>
    {
        TMessage No(Action callback);
    }
}

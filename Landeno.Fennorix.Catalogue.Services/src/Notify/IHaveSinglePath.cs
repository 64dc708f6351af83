/*
 * Ok variant whose callback receives one path string; returns TMessage for chaining.
 */
using System;

namespace Landeno.Fennorix.Catalogue.Services.Notify
{
    public interface IHaveSinglePath<out TMessage>
    {
        TMessage Ok(Action<string> callback);
    }
}

/*
 * Adds an Ok callback; returning TMessage lets calls chain on one message.
 */
using System;

namespace Landeno.Fennorix.Catalogue.Services.Notify
{
    public interface ICanSayOk<out TMessage>
    {
        TMessage Ok(Action callback);
    }
}

/*
 * Takes a Yes callback and returns TMessage, so further options can chain.
 */
using System;

namespace Landeno.Fennorix.Catalogue.Services.Notify
{
    public interface ICanSayYes<out TMessage>
    {
        TMessage Yes(Action callback);
    }
}

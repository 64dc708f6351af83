/*
 * Ok variant whose callback receives a sequence of path strings, not nothing.
 */
using System;
using System.Collections.Generic;

namespace Landeno.Fennorix.Catalogue.Services.Notify
{
    public interface IHaveMultiplePaths<out TMessage>
    {
        TMessage Ok(Action<IEnumerable<string>> callback);
    }
}

/*
 * Lets a None handler produce TResult by throwing, a default, a given value, or a function.
 */
using System;

namespace Landeno.Fennorix.Catalogue.Services.Options
{
    public interface INoneContext<TResult>
    {
        TResult Throw(Exception e);
        TResult Default();
        TResult Default(TResult value);
        TResult Do(Func<TResult> predicate);
    }
}

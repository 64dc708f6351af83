/*
 * Completes a Some match with a fallback value or an INoneContext-based function, yielding
 * TResult.
 */
using System;

namespace Landeno.Fennorix.Catalogue.Services.Options
{
    public interface ISomeContext<T, TResult>
    {
        TResult None(Func<INoneContext<TResult>, TResult> predicate);
        TResult None(TResult defaultValue);
    }
}

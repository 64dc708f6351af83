/*
 * Starts a match: Some maps the value, then ISomeContext.None completes it.
 */
using System;

namespace Landeno.Fennorix.Catalogue.Services.Options
{
    public interface IOption<T>
    {
        ISomeContext<T, TResult> Some<TResult>(Func<T, TResult> predicate);
    }
}

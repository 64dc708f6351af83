/*
 * Turns any value into an option: Some when the predicate holds, otherwise None. The default
 * predicate tests reference equality with default(T).
 */
using System;


namespace Landeno.Fennorix.Catalogue.Services.Options
{
    public static class OptionExtension
    {
        public static IOption<T> ToOption<T>(this T obj)
        {
            return obj.ToOption(x => !ReferenceEquals(x, default(T)));
        }

        public static IOption<T> ToOption<T>(this T obj, Func<T, bool> isSome)
        {
            return isSome(obj) ? Option.Some(obj) : Option.None<T>();
        }
    }
}

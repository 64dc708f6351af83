using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics.CodeAnalysis;

namespace Landeno.Fennorix.Catalogue.ViewModels.Extensions
{
    public static class CollectionExtensions
    {
        /// <summary>
        ///     Convert a generic .Net IEnumerable{T} to an ObservableCollection{T} for binding purposes.
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="source">The IEnumerable{T} collection to convert.</param>
        /// <returns>An ObservableCollection{T}.</returns>
        public static ObservableCollection<T> ToObservable<T>(this IEnumerable<T> source)
        {
            // Copies the source once; later changes to the source do not appear in the result. A
            // null source throws.
            return new ObservableCollection<T>(source);
        }

        /// <summary>
        /// A ConcurrentBag keeps no order, so the source order is lost.
        /// </summary>
        public static ConcurrentBag<T> ToBag<T>(this IEnumerable<T> source)
        {
            return new ConcurrentBag<T>(source);
        }
    }
}

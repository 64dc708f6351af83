// Stands in for Ninject 3's IKernel as Landeno.Fennorix.Catalogue uses it (Get, GetAll, Inject, Dispose).
using System;
using System.Collections.Generic;

namespace Ninject
{
    public interface IKernel : IDisposable
    {
        object Get(Type service);

        IEnumerable<object> GetAll(Type service);

        void Inject(object instance);
    }

    public static class ResolutionExtensions
    {
        public static T Get<T>(this IKernel kernel)
        {
            return (T)kernel.Get(typeof(T));
        }
    }
}

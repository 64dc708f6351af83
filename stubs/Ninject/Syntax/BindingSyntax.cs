// Stands in for Ninject 3's fluent binding syntax as Landeno.Fennorix.Catalogue's modules use it:
// Bind<T>().To<U>()/ToSelf() then InSingletonScope()/InTransientScope() (transient by default).
using System;

namespace Ninject.Syntax
{
    public interface IBindingToSyntax<T>
    {
        IBindingInSyntax<T> To<TImplementation>() where TImplementation : T;

        IBindingInSyntax<T> ToSelf();
    }

    public interface IBindingInSyntax<T>
    {
        void InSingletonScope();

        void InTransientScope();
    }

    internal class Binding
    {
        public Binding(Type service)
        {
            Service = service;
        }

        public Type Service { get; }
        public Type Implementation { get; set; }
        public bool IsSingleton { get; set; }
    }

    internal class BindingBuilder<T> : IBindingToSyntax<T>, IBindingInSyntax<T>
    {
        private readonly Binding _binding;

        public BindingBuilder(Binding binding)
        {
            _binding = binding;
        }

        public IBindingInSyntax<T> To<TImplementation>() where TImplementation : T
        {
            _binding.Implementation = typeof(TImplementation);
            return this;
        }

        public IBindingInSyntax<T> ToSelf()
        {
            _binding.Implementation = typeof(T);
            return this;
        }

        public void InSingletonScope()
        {
            _binding.IsSingleton = true;
        }

        public void InTransientScope()
        {
            _binding.IsSingleton = false;
        }
    }
}

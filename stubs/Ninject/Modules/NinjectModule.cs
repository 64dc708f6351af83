// Stands in for Ninject 3's NinjectModule: Load declares bindings with Bind<T>(), which the
// kernel reads when the module is loaded.
using System.Collections.Generic;
using Ninject.Syntax;

namespace Ninject.Modules
{
    public abstract class NinjectModule
    {
        internal readonly List<Binding> Bindings = new List<Binding>();

        public abstract void Load();

        public IBindingToSyntax<T> Bind<T>()
        {
            var binding = new Binding(typeof(T));
            Bindings.Add(binding);
            return new BindingBuilder<T>(binding);
        }
    }
}

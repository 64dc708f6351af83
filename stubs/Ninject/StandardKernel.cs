// Stands in for Ninject 3's StandardKernel: loads the modules' bindings into a
// Microsoft.Extensions.DependencyInjection service collection (singleton/transient lifetimes,
// disposal of singletons with the kernel). Every instance is built by ActivatorUtilities with the
// kernel as provider, so a concrete class without a binding is bound to itself (transient) at any
// depth, as Ninject does.
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Extensions.DependencyInjection;
using Ninject.Modules;

namespace Ninject
{
    public class StandardKernel : IKernel, IServiceProvider, IServiceProviderIsService
    {
        private readonly IServiceCollection _services = new ServiceCollection();
        private ServiceProvider _provider;

        public StandardKernel(params NinjectModule[] modules)
        {
            foreach (var module in modules)
            {
                module.Load();
                foreach (var binding in module.Bindings)
                {
                    var implementation = binding.Implementation ?? binding.Service;
                    var lifetime = binding.IsSingleton ? ServiceLifetime.Singleton : ServiceLifetime.Transient;
                    _services.Add(new ServiceDescriptor(binding.Service,
                        _ => ActivatorUtilities.CreateInstance(this, implementation), lifetime));
                }
            }
        }

        private ServiceProvider Provider => _provider ?? (_provider = _services.BuildServiceProvider());

        public object Get(Type service)
        {
            return GetService(service)
                   ?? throw new ActivationException("No matching bindings are available, and the type is not self-bindable: " + service);
        }

        public IEnumerable<object> GetAll(Type service)
        {
            if (IsBound(service))
                return Provider.GetServices(service);
            return IsSelfBindable(service) ? new[] { Get(service) } : Enumerable.Empty<object>();
        }

        /// <summary>
        /// Ninject injects members marked with its inject attribute and runs activation hooks; the
        /// program marks none and has none, so there is nothing to do for an existing instance.
        /// </summary>
        public void Inject(object instance)
        {
            if (instance == null)
                throw new ArgumentNullException(nameof(instance));
        }

        public object GetService(Type serviceType)
        {
            if (serviceType == typeof(IKernel) || serviceType == typeof(IServiceProvider) || serviceType == typeof(IServiceProviderIsService))
                return this;
            if (IsBound(serviceType))
                return Provider.GetService(serviceType);
            return IsSelfBindable(serviceType) ? ActivatorUtilities.CreateInstance(this, serviceType) : null;
        }

        public bool IsService(Type serviceType)
        {
            return IsBound(serviceType) || IsSelfBindable(serviceType);
        }

        private bool IsBound(Type service)
        {
            return _services.Any(d => d.ServiceType == service);
        }

        private static bool IsSelfBindable(Type service)
        {
            return service.IsClass && !service.IsAbstract && !service.ContainsGenericParameters
                   && service != typeof(string) && service.GetConstructors().Length > 0;
        }

        public void Dispose()
        {
            _provider?.Dispose();
        }
    }
}

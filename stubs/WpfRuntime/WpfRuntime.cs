// Stands in for WPF's assemblies PresentationCore and PresentationFramework at run time under Mono,
// which has no WPF: when the runtime cannot find them, this assembly is given in their place, and the
// types the catalogue's view models and Ninject modules use are found here by name.
using System;
using System.Reflection;

namespace Landeno.WpfRuntime
{
    public static class WpfRuntime
    {
        private static bool _installed;

        public static void Install()
        {
            if (_installed)
                return;
            _installed = true;
            AppDomain.CurrentDomain.AssemblyResolve += (sender, args) =>
            {
                var name = new AssemblyName(args.Name).Name;
                return name == "PresentationCore" || name == "PresentationFramework" ? typeof(WpfRuntime).Assembly : null;
            };
        }
    }
}

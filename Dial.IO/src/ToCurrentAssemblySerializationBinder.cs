using System;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization;

namespace Dial.IO
{
    /// <summary>
    /// Binds the types of serialised data to the assemblies of the running program, whatever version
    /// of them wrote the data.
    /// </summary>
    public class ToCurrentAssemblySerializationBinder : SerializationBinder
    {
        public override Type BindToType(string assemblyName, string typeName)
        {
            var name = new AssemblyName(assemblyName).Name;
            var assembly = AppDomain.CurrentDomain.GetAssemblies().FirstOrDefault(x => x.GetName().Name == name);
            return assembly?.GetType(typeName) ?? Type.GetType(typeName + ", " + name);
        }
    }
}

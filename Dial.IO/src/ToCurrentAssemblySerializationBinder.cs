using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization;

namespace Dial.IO
{
    /// <summary>
    /// Binds the types of serialised data to the assemblies of the running program, whatever version
    /// of them wrote the data. Only the types that the data is made of are bound: the root type and,
    /// from its fields on, the program's own classes, beside primitives, enums, strings and the
    /// generic lists and dictionaries of these. Any other type in the data is refused.
    /// </summary>
    public class ToCurrentAssemblySerializationBinder : SerializationBinder
    {
        private static readonly Type[] Collections = { typeof(List<>), typeof(Dictionary<,>), typeof(KeyValuePair<,>) };

        private readonly HashSet<Type> _dataTypes = new HashSet<Type>();

        public ToCurrentAssemblySerializationBinder(Type root)
        {
            AddDataType(root);
        }

        public override Type BindToType(string assemblyName, string typeName)
        {
            var name = new AssemblyName(assemblyName).Name;
            var assembly = AppDomain.CurrentDomain.GetAssemblies().FirstOrDefault(x => x.GetName().Name == name);
            var type = assembly?.GetType(typeName) ?? Type.GetType(typeName + ", " + name);
            if (type == null || !IsAllowed(type))
            {
                throw new SerializationException($"The data holds the type {typeName}, which is not part of it.");
            }
            return type;
        }

        private void AddDataType(Type type)
        {
            if (type.IsArray)
            {
                AddDataType(type.GetElementType());
                return;
            }
            if (type.IsGenericType)
            {
                foreach (var argument in type.GetGenericArguments())
                {
                    AddDataType(argument);
                }
                if (Collections.Contains(type.GetGenericTypeDefinition()))
                {
                    return;
                }
            }
            if (IsPlain(type) || !_dataTypes.Add(type))
            {
                return;
            }
            for (var declaring = type; declaring != null && declaring != typeof(object); declaring = declaring.BaseType)
            {
                foreach (var field in declaring.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (!field.IsNotSerialized)
                    {
                        AddDataType(field.FieldType);
                    }
                }
            }
        }

        private bool IsAllowed(Type type)
        {
            if (type.IsArray)
            {
                return IsAllowed(type.GetElementType());
            }
            // A dictionary keeps its key comparer; the framework's default comparers hold no data.
            var comparer = type.BaseType != null && type.BaseType.IsGenericType && type.BaseType.GetGenericTypeDefinition() == typeof(EqualityComparer<>) && type.Assembly == typeof(object).Assembly;
            if (type.IsGenericType && (comparer || Collections.Contains(type.GetGenericTypeDefinition())))
            {
                return type.GetGenericArguments().All(IsAllowed);
            }
            return IsPlain(type) || _dataTypes.Contains(type);
        }

        private static bool IsPlain(Type type)
        {
            return type.IsPrimitive || type.IsEnum || type == typeof(string) || type == typeof(decimal) || type == typeof(DateTime);
        }
    }
}

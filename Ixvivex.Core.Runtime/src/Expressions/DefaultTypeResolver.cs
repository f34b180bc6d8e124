/*
 * Turns a type name into a Type. Resolve throws a TypeLoadException in every case where TryResolve
 * returns false.
 */
using System;
using System.Linq;

namespace Ixvivex.Core.Runtime.Expressions
{
    /// <summary>
    /// Resolves an assembly-qualified type name, or a full type name in the loaded assemblies.
    /// </summary>
    public sealed class DefaultTypeResolver : ITypeResolver
    {
        public Type Resolve(string typeName)
        {
            Type type;
            if (!TryResolve(typeName, out type))
                throw new TypeLoadException(string.Format("Cannot resolve type '{0}'.", typeName));

            return type;
        }

        public bool TryResolve(string typeName, out Type type)
        {
            type = null;
            // A null or empty name fails without any lookup, leaving type null.
            if (string.IsNullOrEmpty(typeName))
                return false;

            // Type.GetType finds assembly-qualified names and types of the calling or core
            // assembly. Only if that fails are the loaded assemblies searched in turn, and the
            // first assembly that knows the full name wins.
            type = Type.GetType(typeName, false)
                   ?? AppDomain.CurrentDomain.GetAssemblies()
                          .Select(assembly => assembly.GetType(typeName, false))
                          .FirstOrDefault(candidate => candidate != null);
            return type != null;
        }
    }
}

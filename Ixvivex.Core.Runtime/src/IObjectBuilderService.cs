/*
 * Resolves type names and builds objects. Type names go through TryResolveType or ResolveType,
 * while TryGetType and GetType are obsolete forms whose attributes point to those names.
 * BuildTransient and Build take the class as a Type or a string, with an optional id, contract
 * type and IDictionary of arguments. TryBuild and TryBuildTransient return failure detail as an
 * IStatus or an IExecutionResult rather than through a bool alone.
 */
using System;
using System.Collections.Generic;

using Ixvivex.Core.Runtime.CodeAnalysis;

namespace Ixvivex.Core.Runtime
{
    [Experimental("Needs Review and documentation.")]
    public interface IObjectBuilderService
    {
        [Obsolete("Leads to compiler and human confusion with object.GetType. Use TryResolveType instead.")]
        bool TryGetType(string typeName, out Type type);

        [Obsolete("Leads to compiler and human confusion with object.GetType. Use ResolveType instead.")]
        Type GetType(string typeName);

        bool TryResolveType(string typeName, out Type type);

        Type ResolveType(string typeName);

        T BuildTransient<T>(string id, Type classType, Type contractType);

        T BuildTransient<T>(string id, Type classType, Type contractType, System.Collections.IDictionary arguments);

        T BuildTransient<T>(Type classType);
        T BuildTransient<T>(Type classType, System.Collections.IDictionary arguments);
        T BuildTransient<T>(string classType);
        T BuildTransient<T>(string classType, System.Collections.IDictionary arguments);

        /// <summary>
        /// Only these four overloads constrain T to reference types; the overloads taking a class
        /// Type or string accept any T.
        /// </summary>
        T Build<T>() where T : class;
        T Build<T>(System.Collections.IDictionary arguments) where T : class;
        T Build<T>(string id) where T : class;
        T Build<T>(string id, System.Collections.IDictionary arguments) where T : class;
        T Build<T>(Type classType);
        T Build<T>(Type classType, System.Collections.IDictionary arguments);
        T Build<T>(string id, Type classType);
        T Build<T>(string id, Type classType, System.Collections.IDictionary arguments);
        T Build<T>(string id, Type classType, Type contractType);
        T Build<T>(string id, Type classType, Type contractType, System.Collections.IDictionary arguments);
        T Build<T>(string id, string classType);
        T Build<T>(string id, string classType, System.Collections.IDictionary arguments);
        T Build<T>(string id, string classType, string contractType);
        T Build<T>(string id, string classType, string contractType, System.Collections.IDictionary arguments);

        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1021:AvoidOutParameters", MessageId = "2#")]
        bool TryBuild<T>( string classType, ComponentLifestyle lifestyle, out T instance, out IStatus failure);
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1021:AvoidOutParameters", MessageId = "1#")]
        IExecutionResult TryBuildTransient<T>(string classType, out T executable);
    }
}

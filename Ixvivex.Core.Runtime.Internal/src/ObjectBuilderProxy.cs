/*
 * Stands in for the object builder service and forwards every member unchanged to the real
 * builder, which it looks up in the service registry on first use. This lets the proxy exist
 * before the registry or the builder does; the lookup runs on the first forwarded call, and the
 * builder found is kept for the proxy's lifetime.
 */
using System;
using System.Collections;

namespace Ixvivex.Core.Runtime.Internal {
    internal sealed class ObjectBuilderProxy : IObjectBuilderService {
        /// <summary>
        /// Null until a lookup succeeds; it is written through the out argument of TryGetService.
        /// </summary>
        private IObjectBuilderService m_LazyBuilder;

        public ObjectBuilderProxy() { }

        private IObjectBuilderService Builder {
            get {
                if(m_LazyBuilder == null) {
                    // Throws InvalidOperationException when no registry instance is assigned yet,
                    // and again when the registry does not hold the builder; while the field stays
                    // null, the check repeats on the next call.
                    if(ServiceRegistry.Instance == null) {
                        throw new InvalidOperationException("Failed to get object builder for object builder proxy (service registry instance not (yet) assigned).");
                    }
                    if(! ServiceRegistry.Instance.TryGetService<IObjectBuilderService>(out this.m_LazyBuilder)) {
                        throw new InvalidOperationException("Failed to get object builder for object builder proxy (service registry instance does not know the object builder servce (yet)).");
                    }
                }
                return this.m_LazyBuilder;
            }
        }

        /// <summary>
        /// TryGetType and GetType are aliases of TryResolveType and ResolveType.
        /// </summary>
        public bool TryGetType(string typeName, out Type type) {
            return this.Builder.TryResolveType(typeName, out type);
        }

        public Type GetType(string typeName) {
            return this.Builder.ResolveType(typeName);
        }

        public bool TryResolveType(string typeName, out Type type) {
            return this.Builder.TryResolveType(typeName, out type);
        }

        public Type ResolveType(string typeName) {
            return this.Builder.ResolveType(typeName);
        }

        /// <summary>
        /// The BuildTransient and Build overloads pass their arguments through untouched, and any
        /// exception from the real builder reaches the caller, since the proxy catches nothing.
        /// </summary>
        public T BuildTransient<T>(string id, Type classType, Type contractType) {
            return this.Builder.BuildTransient<T>(id, classType, contractType);
        }

        public T BuildTransient<T>(string id, System.Type classType, System.Type contractType, System.Collections.IDictionary arguments) {
            return this.Builder.BuildTransient<T>(id, classType, contractType, arguments);
        }

        public T BuildTransient<T>(System.Type classType) {
            return this.Builder.BuildTransient<T>(classType);
        }

        public T BuildTransient<T>(System.Type classType, System.Collections.IDictionary arguments) {
            return this.Builder.BuildTransient<T>(classType, arguments);
        }

        public T BuildTransient<T>(string classType) {
            return this.Builder.BuildTransient<T>(classType);
        }

        public T BuildTransient<T>(string classType, System.Collections.IDictionary arguments) {
            return this.Builder.BuildTransient<T>(classType, arguments);
        }

        public T Build<T>() where T : class {
            return this.Builder.Build<T>();
        }

        public T Build<T>(System.Collections.IDictionary arguments) where T : class {
            return this.Builder.Build<T>(arguments);
        }

        public T Build<T>(string id) where T : class {
            return this.Builder.Build<T>(id);
        }

        public T Build<T>(string id, System.Collections.IDictionary arguments) where T : class {
            return this.Builder.Build<T>(id, arguments);
        }

        public T Build<T>(System.Type classType) {
            return this.Builder.Build<T>(classType);
        }

        public T Build<T>(System.Type classType, System.Collections.IDictionary arguments) {
            return this.Builder.Build<T>(classType, arguments);
        }

        public T Build<T>(string id, System.Type classType) {
            return this.Builder.Build<T>(id, classType);
        }

        public T Build<T>(string id, System.Type classType, System.Collections.IDictionary arguments) {
            return this.Builder.Build<T>(id, classType, arguments);
        }

        public T Build<T>(string id, System.Type classType, System.Type contractType) {
            return this.Builder.Build<T>(id, classType, contractType);
        }

        public T Build<T>(string id, System.Type classType, System.Type contractType, System.Collections.IDictionary arguments) {
            return this.Builder.Build<T>(id, classType, contractType, arguments);
        }

        public T Build<T>(string id, string classType) {
            return this.Builder.Build<T>(id, classType);
        }

        public T Build<T>(string id, string classType, System.Collections.IDictionary arguments) {
            return this.Builder.Build<T>(id, classType, arguments);
        }

        public T Build<T>(string id, string classType, string contractType) {
            return this.Builder.Build<T>(id, classType, contractType);
        }

        public T Build<T>(string id, string classType, string contractType, System.Collections.IDictionary arguments) {
            return this.Builder.Build<T>(id, classType, contractType, arguments);
        }

        /// <summary>
        /// The lifestyle goes through unchanged, and failure details come back exactly as the real
        /// builder reports them.
        /// </summary>
        public bool TryBuild<T>(string classType, ComponentLifestyle lifestyle, out T instance, out IStatus failure) {
            return this.Builder.TryBuild<T>(classType, lifestyle, out instance, out failure);
        }

        public IExecutionResult TryBuildTransient<T>(string classType, out T executable) {
            return this.Builder.TryBuildTransient<T>(classType, out executable);
        }
    }
}

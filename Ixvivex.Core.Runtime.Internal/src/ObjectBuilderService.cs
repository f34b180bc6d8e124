/*
 * Builds objects through the IoC container and resolves the type names they are built from. The
 * constructor first registers, as singletons, the components declared at the Components extension
 * point, skipping any id already present. Build and BuildTransient add a registration only when
 * its id is new and then resolve by that id, so the first registration of an id fixes its class,
 * contract and lifestyle for all later calls. Names go through TryResolveType, where an alias
 * extension may replace them. TryBuild and TryBuildTransient take the same paths but turn
 * exceptions into a failure result.
 */
using System;
using System.Collections;
using System.Globalization;
using System.Linq;
using Ixvivex.Core.Runtime.IoC;

namespace Ixvivex.Core.Runtime.Internal {
    /// <summary>
    /// Builds objects through the platform container: Build registers a class under an id once and
    /// resolves the singleton, BuildTransient makes a new injected instance on every call. Type names
    /// are resolved through the extensionImplementationAlias point first.
    /// </summary>
    internal sealed class ObjectBuilderService : IObjectBuilderService {
        /// <summary>
        /// Keeps BuildTransient's ids apart from Build's ids, which are the bare assembly-qualified
        /// name. Without the prefix, a class built both ways would share one id and keep whichever
        /// lifestyle was registered first.
        /// </summary>
        private const string TransientIdPrefix = "ixvivex.core.runtime.transient:";

        private readonly IContainer m_Container;
        private readonly IExtensionRegistry m_ExtensionRegistry;
        private readonly ILog m_Log;

        public ObjectBuilderService(IContainer container, IExtensionRegistry extensionRegistry, ILogProvider logProvider) {
            m_Container = container;
            m_ExtensionRegistry = extensionRegistry;
            // GetType() with no arguments is object.GetType, not the obsolete GetType(string) of
            // this class, so the logger is named after ObjectBuilderService.
            m_Log = logProvider.GetLogger(GetType());

            // Components are put into the container before the service registry resolves the
            // services, since services and launchables depend on them by contract or id.
            AddComponents();
        }

        /// <summary>
        /// For a duplicate component id the first registration is kept and later ones are only
        /// logged. A type name that does not resolve throws TypeLoadException out of the
        /// constructor, so the service is not created.
        /// </summary>
        private void AddComponents() {
            foreach (IExtension extension in m_ExtensionRegistry.GetExtensions(Constants.Points.Components)) {
                ComponentConfiguration configuration = extension.BuildConfigurationFromXml<ComponentConfiguration>();
                if (m_Container.Contains(configuration.Id)) {
                    m_Log.DebugFormat(CultureInfo.InvariantCulture, "Skipping component '{0}' (id is already registered).", configuration.Id);
                    continue;
                }
                // The implementation is registered under the declared service interface; both
                // names go through alias lookup first.
                m_Container.Add(configuration.Id, ResolveType(configuration.Implementation), ResolveType(configuration.ServiceInterface), ComponentLifestyle.Singleton);
                m_Log.DebugFormat(CultureInfo.InvariantCulture, "Added component '{0}'.", configuration.Id);
            }
        }

        #region Types

        [Obsolete("Leads to compiler and human confusion with object.GetType. Use TryResolveType instead.")]
        public bool TryGetType(string typeName, out Type type) {
            return TryResolveType(typeName, out type);
        }

        [Obsolete("Leads to compiler and human confusion with object.GetType. Use ResolveType instead.")]
        public Type GetType(string typeName) {
            return ResolveType(typeName);
        }

        /// <summary>
        /// An alias id wins; then the name is taken as an assembly-qualified name, and a name
        /// without assembly is looked up in the loaded assemblies.
        /// </summary>
        public bool TryResolveType(string typeName, out Type type) {
            // Type is null before any return, so every false result leaves it null; a null or
            // empty name fails without any lookup.
            type = null;
            if (string.IsNullOrEmpty(typeName)) {
                return false;
            }

            IExtension alias;
            // Only an extension of the alias point swaps the name; an extension of another point
            // with the same id is ignored. The swap happens once, so the alias's implementation is
            // not itself checked for being an alias.
            if (m_ExtensionRegistry.TryGetExtension(typeName, out alias) && alias.Point == Constants.Points.ExtensionImplementationAlias) {
                typeName = alias.Implementation;
            }

            // Passing false makes an unknown name give null instead of a TypeLoadException.
            type = Type.GetType(typeName, false);
            // A name without a comma carries no assembly, so every loaded assembly is asked and
            // the first hit in the returned order wins. For example, "Ns.Foo" defined in a loaded
            // bundle assembly is found here. "Ns.Foo, Other" names an assembly and is not searched
            // further.
            if (type == null && typeName.IndexOf(',') < 0) {
                type = AppDomain.CurrentDomain.GetAssemblies()
                    .Select(assembly => assembly.GetType(typeName, false))
                    .FirstOrDefault(candidate => candidate != null);
            }
            return type != null;
        }

        /// <summary>
        /// The exception message names the type as the caller passed it, before any alias swap.
        /// </summary>
        public Type ResolveType(string typeName) {
            Type type;
            if (!TryResolveType(typeName, out type)) {
                throw new TypeLoadException(string.Format(CultureInfo.InvariantCulture, "Failed to resolve type '{0}'.", typeName));
            }
            return type;
        }

        #endregion

        #region BuildTransient

        public T BuildTransient<T>(string id, Type classType, Type contractType) {
            return BuildTransient<T>(id, classType, contractType, null);
        }

        public T BuildTransient<T>(string id, Type classType, Type contractType, IDictionary arguments) {
            // Registration happens only once per id; the classType and contractType of later calls
            // with that id are ignored. The transient lifestyle then gives a new instance on each
            // Resolve.
            if (!m_Container.Contains(id)) {
                m_Container.Add(id, classType, contractType, ComponentLifestyle.Transient);
            }
            // The arguments may be null, since the shorter overloads pass null. The cast throws
            // InvalidCastException when the component under the id is not a T.
            return (T)m_Container.Resolve(id, arguments);
        }

        /// <summary>
        /// The class is registered once, under an id made of its name and as its own contract, so
        /// it never answers a lookup by an interface.
        /// </summary>
        public T BuildTransient<T>(Type classType) {
            return BuildTransient<T>(classType, null);
        }

        public T BuildTransient<T>(Type classType, IDictionary arguments) {
            // The id is the prefix followed by the assembly-qualified name, so the same class
            // always maps to the same transient registration.
            return BuildTransient<T>(TransientIdPrefix + classType.AssemblyQualifiedName, classType, classType, arguments);
        }

        public T BuildTransient<T>(string classType) {
            return BuildTransient<T>(ResolveType(classType), null);
        }

        public T BuildTransient<T>(string classType, IDictionary arguments) {
            return BuildTransient<T>(ResolveType(classType), arguments);
        }

        #endregion

        #region Build

        /// <summary>
        /// Resolves by contract alone and registers nothing, so T must already be known to the
        /// container.
        /// </summary>
        public T Build<T>() where T : class {
            return m_Container.Resolve<T>();
        }

        public T Build<T>(IDictionary arguments) where T : class {
            // T becomes both class and contract, registered as a singleton under its bare
            // assembly-qualified name.
            return Build<T>(typeof(T), arguments);
        }

        public T Build<T>(string id) where T : class {
            return m_Container.Resolve<T>(id);
        }

        /// <summary>
        /// No registration happens here, so the id must already be in the container.
        /// </summary>
        public T Build<T>(string id, IDictionary arguments) where T : class {
            return (T)m_Container.Resolve(id, arguments);
        }

        public T Build<T>(Type classType) {
            return Build<T>(classType, null);
        }

        public T Build<T>(Type classType, IDictionary arguments) {
            // The bare assembly-qualified name is the id, and the class is its own contract, so a
            // lookup by one of its interfaces does not find this registration.
            return Build<T>(classType.AssemblyQualifiedName, classType, classType, arguments);
        }

        public T Build<T>(string id, Type classType) {
            // The contract defaults to T when only an id and a class are given.
            return Build<T>(id, classType, typeof(T), null);
        }

        public T Build<T>(string id, Type classType, IDictionary arguments) {
            return Build<T>(id, classType, typeof(T), arguments);
        }

        public T Build<T>(string id, Type classType, Type contractType) {
            return Build<T>(id, classType, contractType, null);
        }

        /// <summary>
        /// Singleton counterpart of the transient path: the id is registered once, and each later
        /// call resolves what that first registration describes.
        /// </summary>
        public T Build<T>(string id, Type classType, Type contractType, IDictionary arguments) {
            if (!m_Container.Contains(id)) {
                m_Container.Add(id, classType, contractType, ComponentLifestyle.Singleton);
            }
            return (T)m_Container.Resolve(id, arguments);
        }

        public T Build<T>(string id, string classType) {
            return Build<T>(id, ResolveType(classType), typeof(T), null);
        }

        public T Build<T>(string id, string classType, IDictionary arguments) {
            return Build<T>(id, ResolveType(classType), typeof(T), arguments);
        }

        public T Build<T>(string id, string classType, string contractType) {
            return Build<T>(id, ResolveType(classType), ResolveType(contractType), null);
        }

        public T Build<T>(string id, string classType, string contractType, IDictionary arguments) {
            return Build<T>(id, ResolveType(classType), ResolveType(contractType), arguments);
        }

        #endregion

        #region Try

        /// <summary>
        /// Transient goes through the prefixed transient id, and any other lifestyle goes through
        /// Build's singleton under the bare name. Every exception, including a failed type
        /// resolution, is logged and returned as failure, with instance left at default(T).
        /// </summary>
        public bool TryBuild<T>(string classType, ComponentLifestyle lifestyle, out T instance, out IStatus failure) {
            try {
                Type type = ResolveType(classType);
                instance = lifestyle == ComponentLifestyle.Transient
                               ? BuildTransient<T>(type)
                               : Build<T>(type);
                failure = null;
                return true;
            }
            catch (Exception exception) {
                m_Log.Error(string.Format(CultureInfo.InvariantCulture, "Failed to build '{0}'.", classType), exception);
                instance = default(T);
                failure = Status.CreateOperationFailed(string.Format(CultureInfo.InvariantCulture, "Failed to build '{0}'.", classType), exception);
                return false;
            }
        }

        /// <summary>
        /// Same as the transient branch of TryBuild, but the failure is reported as an
        /// IExecutionResult instead of an IStatus.
        /// </summary>
        public IExecutionResult TryBuildTransient<T>(string classType, out T executable) {
            try {
                executable = BuildTransient<T>(classType);
                return ExecutionResult.CreateSuccess();
            }
            catch (Exception exception) {
                m_Log.Error(string.Format(CultureInfo.InvariantCulture, "Failed to build '{0}'.", classType), exception);
                executable = default(T);
                return ExecutionResult.CreateFailure(string.Format(CultureInfo.InvariantCulture, "Failed to build '{0}'.", classType), exception);
            }
        }

        #endregion
    }
}

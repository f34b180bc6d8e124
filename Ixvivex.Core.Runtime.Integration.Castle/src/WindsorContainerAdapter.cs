/*
 * Wraps a Windsor container behind the platform's IContainer and keeps two maps between platform
 * ids and Windsor names, because an id added again after Remove needs a fresh Windsor name. Add
 * registers under NewName(id). Resolving by id goes through m_NameById to the Windsor name, while
 * resolving by type relies on this adapter, as handler selector, to pass over names in
 * m_RemovedNames. A creation hook gives each built component its id and starts it if it is an
 * IService. Dispose sets Disposing first and then disposes the container.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Castle.Core;
using Castle.MicroKernel;
using Castle.MicroKernel.Registration;
using Castle.MicroKernel.Releasers;
using Castle.Windsor;
using Ixvivex.Core.Runtime.IoC;

namespace Ixvivex.Core.Runtime.Integration.Castle
{
    /// <summary>
    /// The platform's container over a Windsor container. Components are built by constructor
    /// injection; only properties marked [OptionalDependency] are injected. Windsor cannot remove a
    /// component, so a removed id is hidden and may be added again under a new Windsor name.
    /// </summary>
    internal sealed class WindsorContainerAdapter : IContainer, IHandlerSelector
    {
        private readonly WindsorContainer m_Container = new WindsorContainer();
        /// <summary>
        /// Holds only live ids; Remove deletes the entry, so Contains(id) and Resolve(id) stop
        /// seeing the id.
        /// </summary>
        private readonly Dictionary<string, string> m_NameById = new Dictionary<string, string>();
        /// <summary>
        /// Keeps every name ever issued, removed ones too, which is how NewName sees that an id was
        /// used before.
        /// </summary>
        private readonly Dictionary<string, string> m_IdByName = new Dictionary<string, string>();
        /// <summary>
        /// Names of removed components; Windsor keeps their handlers, so by-type lookups have to
        /// filter on this set.
        /// </summary>
        private readonly HashSet<string> m_RemovedNames = new HashSet<string>();
        /// <summary>
        /// One counter for all suffixes, so re-added ids get increasing numbers, e.g. "a#1" and
        /// then "b#2".
        /// </summary>
        private int m_NameCount;
        private bool m_Disposing;

        public WindsorContainerAdapter()
        {
            // Transients are handed out and forgotten, so built views, converters and the like are
            // not kept alive by the container.
            m_Container.Kernel.ReleasePolicy = new NoTrackingReleasePolicy();
            // Hooks the instances Windsor creates so they get their id and are started.
            m_Container.Kernel.ComponentCreated += OnComponentCreated;
            // Registers this adapter as handler selector so lookups by type skip removed
            // components.
            m_Container.Kernel.AddHandlerSelector(this);
        }

        /// <summary>
        /// Tells a component the id it is registered with, unless it already has one, and starts a
        /// service that the container builds (the service registry stops them on shutdown).
        /// </summary>
        private void OnComponentCreated(ComponentModel model, object instance)
        {
            string id;
            // Looked up by Windsor name, so a component re-added under "a#1" still gets the id
            // "a".
            if (m_IdByName.TryGetValue(model.Name, out id))
            {
                SetComponentId(instance, id);
            }

            IService service = instance as IService;
            if (service != null)
            {
                service.Start();
            }
        }

        private static void SetComponentId(object instance, string id)
        {
            IComponentIdAware componentIdAware = instance as IComponentIdAware;
            // An id already set is kept, so an instance registered under two ids keeps the first.
            if (componentIdAware != null && componentIdAware.ComponentId == null)
            {
                componentIdAware.ComponentId = id;
            }
        }

        private string NewName(string id)
        {
            // Example: Add("a") gives the name "a"; after Remove("a"), Add("a") finds "a" in
            // m_IdByName and, with the counter at 0, gives "a#1", and m_NameById now maps "a" to
            // "a#1".
            string name = m_IdByName.ContainsKey(id) ? id + "#" + (++m_NameCount) : id;
            m_NameById[id] = name;
            m_IdByName[name] = id;
            return name;
        }

        private static bool IsOptionalDependency(PropertyInfo property)
        {
            return property.IsDefined(typeof(OptionalDependencyAttribute), true);
        }

        public void Add(string id, object instance, Type service)
        {
            // The instance's id is set here directly rather than through the creation hook.
            m_Container.Register(Component.For(service).Instance(instance).Named(NewName(id)));
            SetComponentId(instance, id);
        }

        public void Add(string id, Type implementation, Type service)
        {
            Add(id, implementation, service, ComponentLifestyle.Singleton);
        }

        public void Add(string id, Type implementation, Type service, ComponentLifestyle lifestyle)
        {
            ComponentRegistration<object> registration = Component.For(service)
                .ImplementedBy(implementation)
                .Named(NewName(id))
                .PropertiesIgnore(property => !IsOptionalDependency(property));

            // Transient and DependencyInjectionOnly both map to a Windsor transient; any other
            // lifestyle, and the three-argument Add, give a singleton.
            if (lifestyle == ComponentLifestyle.Transient || lifestyle == ComponentLifestyle.DependencyInjectionOnly)
            {
                registration = registration.LifestyleTransient();
            }
            else
            {
                registration = registration.LifestyleSingleton();
            }

            m_Container.Register(registration);
        }

        public T Resolve<T>()
        {
            return m_Container.Resolve<T>();
        }

        public T Resolve<T>(string id)
        {
            return (T)Resolve(id);
        }

        public object Resolve(string id)
        {
            return Resolve(id, (IDictionary)null);
        }

        public object Resolve(string id, Type service)
        {
            return Resolve(id);
        }

        /// <summary>
        /// The arguments name constructor parameters of the component, e.g. "cfg".
        /// </summary>
        public object Resolve(string id, IDictionary arguments)
        {
            // Throws ComponentNotFoundException for an id never added or already removed.
            string name = GetName(id);
            IHandler handler = m_Container.Kernel.GetHandler(name);
            // The handler's first service is used as the requested type, so a caller needs only
            // the id.
            return m_Container.Resolve(name, handler.ComponentModel.Services.First(), ToArguments(arguments));
        }

        public object Resolve(Type service)
        {
            return m_Container.Resolve(service);
        }

        public object this[Type service]
        {
            get { return Resolve(service); }
        }

        public object this[string id]
        {
            get { return Resolve(id); }
        }

        public bool Contains<T>()
        {
            return Contains(typeof(T));
        }

        public bool Contains(string id)
        {
            return m_NameById.ContainsKey(id);
        }

        public bool Contains(Type service)
        {
            // True only if some handler for the service is not removed; a service whose only
            // component was removed gives false.
            return m_Container.Kernel.GetHandlers(service).Any(handler => !m_RemovedNames.Contains(handler.ComponentModel.Name));
        }

        public bool Remove(string id)
        {
            string name;
            if (!m_NameById.TryGetValue(id, out name))
            {
                return false;
            }

            m_NameById.Remove(id);
            // The Windsor handler stays registered; listing its name only hides it from lookups by
            // type.
            m_RemovedNames.Add(name);
            return true;
        }

        public bool Disposing
        {
            get { return m_Disposing; }
        }

        public object GetService(Type serviceType)
        {
            // Returns null instead of throwing when no visible component offers the type, as
            // IServiceProvider callers expect.
            return Contains(serviceType) ? Resolve(serviceType) : null;
        }

        public void Dispose()
        {
            // Set before disposing so code running during the container's disposal sees Disposing
            // as true.
            m_Disposing = true;
            m_Container.Dispose();
        }

        private string GetName(string id)
        {
            string name;
            if (!m_NameById.TryGetValue(id, out name))
            {
                throw new ComponentNotFoundException(id, string.Format("No component with id '{0}' is registered.", id));
            }

            return name;
        }

        private static Arguments ToArguments(IDictionary arguments)
        {
            Arguments result = new Arguments();
            if (arguments != null)
            {
                foreach (DictionaryEntry entry in arguments)
                {
                    // Keys must be strings; each becomes a named argument matched to a constructor
                    // parameter of the component.
                    result.AddNamed((string)entry.Key, entry.Value);
                }
            }

            return result;
        }

        #region IHandlerSelector (skips removed components when resolving by type)

        bool IHandlerSelector.HasOpinionAbout(string key, Type service)
        {
            // Only consulted once something has been removed; until then Windsor chooses handlers
            // by its own rules.
            return m_RemovedNames.Count > 0;
        }

        IHandler IHandlerSelector.SelectHandler(string key, Type service, IHandler[] handlers)
        {
            // First handler not removed, in the order Windsor passes them; null if all are
            // removed.
            return handlers.FirstOrDefault(handler => !m_RemovedNames.Contains(handler.ComponentModel.Name));
        }

        #endregion
    }
}

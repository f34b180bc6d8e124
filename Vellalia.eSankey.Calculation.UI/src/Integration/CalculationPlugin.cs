using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Castle.Facilities.TypedFactory;
using Castle.MicroKernel;
using Castle.MicroKernel.Registration;
using Castle.MicroKernel.Resolvers;
using Castle.MicroKernel.Resolvers.SpecializedResolvers;
using Castle.Windsor;
using Vellalia.Core;
using Vellalia.Core.Application;
using Vellalia.Core.DomainModel;
using Vellalia.eSankey.Calculation.UI.Advanced;
using Vellalia.eSankey.Calculation.UI.ProcessSpecification;
using Vellalia.eSankey.Plugin.Contract;
using Vellalia.eSankey.Plugin.Contract.UserInterface.Actions;
using Vellalia.eSankey.Plugin.Contract.UserInterface.Sankey;
using Vellalia.Feedback.Telemetry;

namespace Vellalia.eSankey.Calculation.UI.Integration
{
    /// <summary>
    /// The flow-calculation plug-in. Its container holds every [IoC] class of the calculation UI,
    /// the calculation domain and the feedback assemblies, registered as singletons under all
    /// their interfaces, plus the application and domain event dispatchers, which hand each event
    /// to all [IoC] instances that can be built and handle it. Initialize joins them to the
    /// host's services and, with the host's user interface enabled, tells them that the user
    /// interface is ready, which switches the dialogs on. The
    /// host gets the plug-in's actions and sankey flows through its managers. Concrete classes of
    /// those assemblies that an [IoC] class takes (the operations' builders, for one) are built
    /// anew for each use.
    /// </summary>
    public class CalculationPlugin : IPlugin
    {
        private static readonly Assembly[] s_IoCAssemblies =
        {
            typeof(CalculationPlugin).Assembly,
            typeof(ModelId).Assembly,
            typeof(ITelemetryTracker).Assembly
        };

        private readonly WindsorContainer m_Container = new WindsorContainer();

        public CalculationPlugin()
        {
            m_Container.AddFacility<TypedFactoryFacility>();
            m_Container.Kernel.Resolver.AddSubResolver(new CollectionResolver(m_Container.Kernel, true));
            foreach (var assembly in s_IoCAssemblies)
            {
                m_Container.Register(Classes.FromAssembly(assembly)
                    .IncludeNonPublicTypes()
                    .Where(t => t.IsDefined(typeof(IoCAttribute), false) && !t.IsGenericTypeDefinition)
                    .WithServiceAllInterfaces()
                    .WithServiceSelf()
                    .LifestyleSingleton());
            }
            m_Container.Register(
                Component.For<ILazyComponentLoader>().Instance(new ConcreteClassLoader()),
                Component.For<EditProcessSpecificationViewModel>().LifestyleTransient(),
                Component.For<IApplicationEventDispatcher>().Instance(new ApplicationEventDispatcher(ResolveIoCInstances)),
                Component.For<IDomainEventDispatcher>().Instance(new DomainEventDispatcher(ResolveIoCInstances)),
                // The plug-in knows no telemetry key, so tracking stays switched off.
                Component.For<ITelemetryTracker>().UsingFactoryMethod(() => new TelemetryTracker(typeof(CalculationPlugin).FullName, true)));
        }

        public string Description => "Flow calculation";

        internal IWindsorContainer Container => m_Container;

        public void Initialize(IPluginHost host)
        {
            if (host == null)
            {
                throw new ArgumentNullException(nameof(host));
            }
            m_Container.Register(
                Component.For<IPluginHost>().Instance(host),
                Component.For<IApplicationWindowHandle>().UsingFactoryMethod(() => new ApplicationWindowHandle(host.UserInterface.ApplicationForm)));
            // Created now so that it follows the documents the host opens, loads and saves.
            m_Container.Resolve<DocumentDataRepository>();

            if (host.UserInterface.UserInterfaceEnabled)
            {
                m_Container.Resolve<IApplicationEventDispatcher>().Dispatch(new UserInterfaceInitialized());
            }
        }

        public bool HasManager<T>()
        {
            return typeof(T) == typeof(IActionManager) || typeof(T) == typeof(ISankeyManager);
        }

        public T GetManager<T>()
        {
            if (!HasManager<T>())
            {
                throw new NotSupportedException($"The plug-in has no manager of type {typeof(T)}.");
            }
            return m_Container.Resolve<T>();
        }

        public void Dispose()
        {
            m_Container.Dispose();
        }

        private class ConcreteClassLoader : ILazyComponentLoader
        {
            public IRegistration Load(string name, Type service, Arguments arguments)
            {
                return service != null && service.IsClass && !service.IsAbstract && !service.IsGenericTypeDefinition &&
                       s_IoCAssemblies.Contains(service.Assembly)
                    ? Component.For(service).LifestyleTransient()
                    : null;
            }
        }

        /// <summary>
        /// Every [IoC] instance whose dependencies the container can satisfy.
        /// </summary>
        private IEnumerable<object> ResolveIoCInstances()
        {
            return m_Container.Kernel.GetAssignableHandlers(typeof(object))
                .Where(h => h.ComponentModel.Implementation.IsDefined(typeof(IoCAttribute), false) && h.CurrentState == HandlerState.Valid)
                .Select(h => m_Container.Resolve(h.ComponentModel.Name, h.ComponentModel.Services.First()))
                .ToList();
        }
    }
}

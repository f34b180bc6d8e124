/*
 * Builds each context lazily from the configurations read from the contexts point, caches it by id
 * and subscribes to its Changed event. Those events keep m_ActiveIds, the activation order, up to
 * date, and ActiveContexts reads the contexts through that list. Activate walks up the parent
 * chain, activating inactive parents before the child. After undo or redo has changed contexts
 * silently, Sync raises the missing events. The root context is created apart from the others and
 * is not kept in the id cache.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Ixvivex.Core.Runtime.Contexts;
using Ixvivex.Core.Runtime.UndoRedo;

namespace Ixvivex.Core.Runtime.Internal.Contexts
{
    /// <summary>
    /// Keeps the contexts declared at the contexts point, built on first use from their
    /// ContextConfiguration (a plain <see cref="Context"/> unless an implementation is given), and
    /// activates and deactivates them by id. Activating a context activates its parents first.
    /// </summary>
    [Service(typeof(IContextService), typeof(ContextService), "ixvivex.core.runtime.contextService", "ixvivex.core.runtime.internal", Name = OriginalName)]
    internal sealed class ContextService : Service, IContextService, IUndoRedoManagerAware, ISyncable
    {
        public const string OriginalName = "Context Service";
        public const string RootContextId = "ixvivex.core.runtime.rootContext";

        private readonly IExtensionRegistry m_ExtensionRegistry;
        private readonly IObjectBuilderService m_ObjectBuilder;
        /// <summary>
        /// Not readonly because the UndoRedoManager property lets it be replaced after
        /// construction.
        /// </summary>
        private IUndoRedoManager m_UndoRedoManager;
        /// <summary>
        /// Holds every context built by GetContext, keyed by id. Ids here are the only ones
        /// IsActive and TryGetActiveContext can find.
        /// </summary>
        private readonly Dictionary<string, IContext> m_Contexts = new Dictionary<string, IContext>();
        /// <summary>
        /// The ids of the active contexts in order of activation, as last reported to listeners.
        /// </summary>
        private readonly List<string> m_ActiveIds = new List<string>();
        /// <summary>
        /// Stays null until Configurations is first read.
        /// </summary>
        private Dictionary<string, ContextConfiguration> m_Configurations;
        private IContext m_RootContext;

        public ContextService(IExtensionRegistry extensionRegistry, IObjectBuilderService objectBuilder, IUndoRedoManager undoRedoManager)
        {
            m_ExtensionRegistry = extensionRegistry;
            m_ObjectBuilder = objectBuilder;
            m_UndoRedoManager = undoRedoManager;
        }

        public event EventHandler<ContextChangedEventArgs> ActiveContextChanged;

        public IUndoRedoManager UndoRedoManager
        {
            get { return m_UndoRedoManager; }
            set { m_UndoRedoManager = value; }
        }

        private Dictionary<string, ContextConfiguration> Configurations
        {
            get
            {
                // Built on first read and never refreshed. Two configurations with the same id
                // make Dictionary.Add throw ArgumentException.
                if (m_Configurations == null)
                {
                    m_Configurations = new Dictionary<string, ContextConfiguration>();
                    foreach (IExtension extension in m_ExtensionRegistry.GetExtensions(Constants.Points.Contexts))
                    {
                        ContextConfiguration configuration = extension.BuildConfigurationFromXml<ContextConfiguration>();
                        m_Configurations.Add(configuration.Id, configuration);
                    }
                }
                return m_Configurations;
            }
        }

        /// <summary>
        /// The root context parents all others; it records no undo/redo actions.
        /// </summary>
        public IContext RootContext
        {
            // Created on first read with this service. It is neither stored in m_Contexts nor
            // subscribed to, so lookups by id do not find it unless a configuration with that id
            // is declared.
            get { return m_RootContext ?? (m_RootContext = new Context(RootContextId, this) { UndoRedoEnabled = false }); }
        }

        public IContext[] ActiveContexts
        {
            // Every id in m_ActiveIds was reported by a context held in m_Contexts, so the indexer
            // finds it. The Active filter drops contexts deactivated without an event, for example
            // by undo before Sync has run.
            get { return m_ActiveIds.Select(id => m_Contexts[id]).Where(context => context.Active).ToArray(); }
        }

        public IContext GetContext(string id)
        {
            IContext context;
            if (m_Contexts.TryGetValue(id, out context))
            {
                return context;
            }

            ContextConfiguration configuration;
            // An id that is neither cached nor declared throws.
            if (!Configurations.TryGetValue(id, out configuration))
            {
                throw new ArgumentException(string.Format(CultureInfo.InvariantCulture, "No context with id '{0}' is declared.", id), "id");
            }

            // An empty Implementation gives a plain Context; otherwise the type the configuration
            // names is built.
            context = string.IsNullOrEmpty(configuration.Implementation)
                          ? m_ObjectBuilder.BuildTransient<IContext>(typeof(Context))
                          : m_ObjectBuilder.BuildTransient<IContext>(configuration.Implementation);
            context.Configure(configuration);
            // This subscription is what keeps m_ActiveIds current for this context.
            context.Changed += OnContextChanged;
            m_Contexts.Add(id, context);
            return context;
        }

        public IContext GetActiveContext(string id)
        {
            IContext context;
            if (!TryGetActiveContext(id, out context))
            {
                throw new InvalidOperationException(string.Format(CultureInfo.InvariantCulture, "Context '{0}' is not active.", id));
            }
            return context;
        }

        public bool TryGetActiveContext(string id, out IContext context)
        {
            // Only contexts already built can be active. An id not built yet reports inactive and
            // is not built by this check.
            if (m_Contexts.TryGetValue(id, out context) && context.Active)
            {
                return true;
            }
            context = null;
            return false;
        }

        public IEnumerable<string> GetActiveContextIds()
        {
            // ToArray takes a snapshot, so later activations do not change the returned sequence.
            return ActiveContexts.Select(context => context.Id).ToArray();
        }

        public bool IsActive(string id)
        {
            IContext context;
            return TryGetActiveContext(id, out context);
        }

        public void Activate(string id, object activationData)
        {
            IContext context = GetContext(id);
            // Example: C has parent B, which has parent A, and none is active. Activate(C) calls
            // Activate(B) with data extracted for B, which calls Activate(A); then A, B and C are
            // activated in that order. An already active parent is left as it is, and an
            // undeclared parent id throws from GetContext.
            if (!string.IsNullOrEmpty(context.ParentId) && !IsActive(context.ParentId))
            {
                Activate(context.ParentId, context.ExtractParentActivationData(activationData));
            }
            context.Activate(activationData);
        }

        public void Deactivate(string id)
        {
            // Only this context is deactivated; its children are not touched here.
            GetContext(id).Deactivate();
        }

        public void UpdateActivationData(string id, object activationData)
        {
            // Re-activates with the new data, which reorders the context to the end of m_ActiveIds
            // through its event. An inactive id throws.
            GetActiveContext(id).Activate(activationData);
        }

        /// <summary>
        /// Undo and redo set the contexts' state without their events; the listeners hear of each
        /// context whose activation changed since.
        /// </summary>
        public void Sync()
        {
            // The copy lets listeners called in the loop build new contexts without breaking the
            // enumeration.
            foreach (IContext context in m_Contexts.Values.ToArray())
            {
                // A mismatch between a context's state and the recorded list means its events were
                // skipped, so an ActivationChanged event is raised for it.
                if (context.Active != m_ActiveIds.Contains(context.Id))
                {
                    OnContextChanged(context, new ContextChangedEventArgs(context, ContextChangedType.ActivationChanged));
                }
            }
        }

        private void OnContextChanged(object sender, ContextChangedEventArgs e)
        {
            // Removing and re-adding moves the id to the end. For example, [A, B] with an event
            // from an active A becomes [B, A], while an event from an inactive B leaves [A].
            m_ActiveIds.Remove(e.Context.Id);
            if (e.Context.Active)
            {
                m_ActiveIds.Add(e.Context.Id);
            }

            // Read once into a local so the null check and the call use the same delegate.
            EventHandler<ContextChangedEventArgs> handler = ActiveContextChanged;
            if (handler != null)
            {
                handler(this, e);
            }
        }
    }
}

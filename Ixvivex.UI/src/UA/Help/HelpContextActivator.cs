/*
 * Builds help context data for a focused UI component and raises Activated with it. Activate
 * merges the caller's parameters with those from CreateInitialParameter, adds the component found
 * by TryGetFocusedComponent under the parameter name HelpFocusedWidget, and stores them all as
 * user data. The chain from the root down to that component, given by CreateControlHierarchy,
 * becomes a linked list of HelpObject nodes. Each node takes its help references from the
 * configured component-to-reference delegate, from the component itself when it is an
 * IHelpReferenceProvider, or from a generated path id. That chain is then collapsed into one list
 * ordered from the focused component up to the root. Configure must run before a hierarchy is
 * walked, because the reference lookup invokes the delegate it stores.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Ixvivex.Core.Runtime;
using Ixvivex.Core.Runtime.Parameterization;
using Ixvivex.Core.Utilities;
using Ixvivex.Core.Utilities.Comparer;

namespace Ixvivex.UI.UA.Help
{
    /// <summary>
    /// Base implementation of a <see cref="IHelpContextActivator"/> extension.
    /// </summary>
    public abstract class HelpContextActivator : IHelpContextActivator, IDisposable,
                                                 IConfigurable<HelpContextActivatorConfigurationData>
    {
        /// <summary>
        /// Cached by LogProvider once the service registry supplies a provider.
        /// </summary>
        private ILogProvider m_LogProvider;
        /// <summary>
        /// Supplies component-to-reference pairs; set by Configure and cleared by Dispose and by
        /// the finalizer.
        /// </summary>
        private HelpReferencesByComponent m_HelpReferencesByComponentDelegate;
        /// <summary>
        /// Cache filled from the delegate by HelpReferenceByComponents; entries are only ever
        /// added, never replaced or removed.
        /// </summary>
        private IDictionary<object, HelpReference> m_HelpReferenceByComponents;
        private ILog m_Log;

        /// <summary>
        /// Determines whether this instance is able to create help context data for the specified parameters.
        /// </summary>
        /// <param name="parameters">The parameters used to create help context data.</param>
        /// <returns>
        ///   <c>true</c> if this instance is able to create help context data with the specified parameters; otherwise, <c>false</c>.
        /// </returns>
        public abstract bool CanActivate(IEnumerable<IParameter> parameters);

        #region Protected

        /// <summary>
        /// Creates the initial list of help context parameters.
        /// </summary>
        /// <returns>A list of initial parameters; never <c>null</c>.</returns>
        protected abstract IEnumerable<IParameter> CreateInitialParameter();

        /// <summary>
        /// Creates the initial parameter list.
        /// </summary>
        /// <param name="parameters">The parameters.</param>
        /// <returns>A list of initial parameters; never <c>null</c>.</returns>
        protected abstract IEnumerable<IParameter> CreateInitialParameter(IEnumerable<IParameter> parameters);

        /// <summary>
        /// Gets the log provider.
        /// </summary>
        protected ILogProvider LogProvider
        {
            get
            {
                // Looked up again on each access until found, so a provider registered later is
                // still picked up; until then this returns null.
                if (m_LogProvider == null)
                {
                    IServiceRegistry registry = ServiceRegistry.Instance;
                    if (registry != null)
                    {
                        registry.TryGetService(out m_LogProvider);
                    }
                }

                return m_LogProvider;
            }
        }

        /// <summary>
        /// Gets the help context activator root component.
        /// </summary>
        protected object RootComponent { get; set; }

        #endregion

        /// <summary>
        /// Activates a context help provider.
        /// </summary>
        public virtual void Activate()
        {
            // A null parameter list makes CreateContextData use the parameterless
            // CreateInitialParameter overload.
            IHelpContextData helpContextData = CreateContextData(null);
            OnActivated(helpContextData);
        }

        /// <summary>
        /// Activates a context help provider.
        /// </summary>
        public virtual void Activate(IEnumerable<IParameter> parameters)
        {
            // Passing null here behaves exactly like Activate().
            IHelpContextData helpContextData = CreateContextData(parameters);
            OnActivated(helpContextData);
        }

        /// <summary>
        /// Raised when this help context activator is activated.
        /// </summary>
        public event EventHandler<ActivateEventArgs> Activated;

        /// <summary>
        /// Raises the <see cref="Activated"/> event.
        /// </summary>
        /// <param name="helpContextData">The help context data.</param>
        protected void OnActivated(IHelpContextData helpContextData)
        {
            // Copying the delegate first means an unsubscribe between the null check and the call
            // cannot leave a null handler to invoke.
            EventHandler<ActivateEventArgs> handler = Activated;
            if (handler != null)
            {
                handler(this, new ActivateEventArgs(helpContextData));
            }
        }

        /// <summary>
        /// Creates the help context data.
        /// </summary>
        /// <param name="parameters">The parameters.</param>
        protected IHelpContextData CreateContextData(IEnumerable<IParameter> parameters)
        {
            IEnumerable<IParameter> initialParameter;
            initialParameter = parameters == null 
                                   ? CreateInitialParameter() 
                                   : CreateInitialParameter(parameters);

            IList<IParameter> tmpParameters;
            if (parameters != null)
            {
                // Union keeps the first item for each Id, so a caller parameter wins over an
                // initial one with the same Id, and duplicate Ids within the caller's list are
                // reduced to one. Example: caller {A=1} and initial {A=2, B=3} give {A=1, B=3}.
                tmpParameters = new List<IParameter>(
                    parameters.Union(initialParameter, 
                                     new EqualityComparerCallback<IParameter>(((p1, p2) => p1.Id == p2.Id), (p => p.Id.GetHashCode()))));
            }
            else
            {
                tmpParameters = new List<IParameter>(initialParameter);
            }
            
            var ctxtData = new HelpContextData();

            object focusedComponent;
            // TryGetHelpObjectHierachy searches for this HelpFocusedWidget name; when no parameter
            // carries it, the references stay empty.
            if (TryGetFocusedComponent(tmpParameters, out focusedComponent))
            {
                tmpParameters.Add(new Parameter("HelpFocusedWidget", focusedComponent));
            }

            ctxtData.UserData.AddRange(tmpParameters);
            // References are computed from the same list that was stored as user data, including
            // the added focused component.
            ctxtData.HelpReferences = GetHelpReferences(tmpParameters);

            return ctxtData;
        }

        /// <summary>
        /// Gets the help references.
        /// </summary>
        protected virtual IEnumerable<HelpReference> GetHelpReferences(IEnumerable<IParameter> parameters)
        {
            HelpObject rootHelpObject;
            if (TryGetHelpObjectHierachy(parameters, out rootHelpObject))
            {
                return GetHelpReferencesByHelpObject(rootHelpObject);
            }

            // An empty array, not null, is returned when there is no focused component, the
            // hierarchy is empty, or a component asks to handle help itself.
            return new HelpReference[0];
        }

        /// <summary>
        /// Walks the chain from the root to the focused component, appending each node's references
        /// and trimming some ancestor references. It also skips leading references of nodes below
        /// an ancestor, then reverses the list. Example with nodes R, A, F holding one generated
        /// reference each, none from the delegate: [r], then [r, a] since range is 1 - 1 = 0, then
        /// [r, a, f] since range is 1 - 2 = -1 and Skip of a negative count skips nothing;
        /// reversing gives [f, a, r].
        /// </summary>
        private IEnumerable<HelpReference> GetHelpReferencesByHelpObject(HelpObject rootHelpObject)
        {
            var helpReferences = new List<HelpReference>();
            
            HelpObject current = rootHelpObject;
            helpReferences.AddRange(current.HelpReferences);

            while (current.Child != null)
            {
                // The root has no ancestor to trim, so trimming starts with the second node.
                if (current.Parent != null)
                {
                    int parentWithReferencesLevel;
                    HelpObject parentWithHelpReferences = GetParentWithHelpReferences(current, out parentWithReferencesLevel);
                    
                    // References of the nearest ancestor holding any are removed past the first
                    // hierarchy-level count of them, unless they came from the delegate. Example:
                    // an ancestor one level up with 3 references keeps its first one in the list
                    // and loses the other 2.
                    if (!parentWithHelpReferences.ByExtendedProvider)
                    {
                        parentWithHelpReferences.HelpReferences
                                                .Skip(parentWithReferencesLevel)
                                                .Apply(x => helpReferences.Remove(x));
                    }
                }

                current = current.Child;
                int extenderParentLevel;
                // The search ends at the nearest ancestor marked ByExtendedProvider or else at the
                // root, so for a child node it is never null.
                HelpObject extendedProviderParent = GetExtendedProviderParent(current, out extenderParentLevel);

                if (extendedProviderParent != null)
                {
                    // Skips as many of the child's leading references as that ancestor holds
                    // beyond its distance. Example: an ancestor 1 level up with 3 references gives
                    // range 2, so the child's first 2 references are left out; a zero or negative
                    // range skips none.
                    int range = extendedProviderParent.HelpReferences.Count - extenderParentLevel;
                    helpReferences.AddRange(current.HelpReferences.Skip(range));
                }
                else
                {
                    helpReferences.AddRange(current.HelpReferences);
                }
            }
            
            // Reversal puts the focused component's references first and the root's last.
            helpReferences.Reverse();
            return helpReferences;
        }

        /// <summary>
        /// Returns the nearest ancestor with at least one reference, or the root when none has any;
        /// hierachyLevel counts steps up from current, with the parent at 1.
        /// </summary>
        private HelpObject GetParentWithHelpReferences(HelpObject current, out int hierachyLevel)
        {
            hierachyLevel = 1;
            
            HelpObject result = current.Parent;
            while (result != null && (result.Parent != null && result.HelpReferences.Count == 0))
            {
                result = result.Parent;
                hierachyLevel++;
            }
            
            return result;
        }

        /// <summary>
        /// Same walk as GetParentWithHelpReferences, but stops at the nearest ancestor marked
        /// ByExtendedProvider or at the root; returns null only when current has no parent.
        /// </summary>
        private HelpObject GetExtendedProviderParent(HelpObject current, out int hierachyLevel)
        {
            hierachyLevel = 1;
            HelpObject result = current.Parent;

            while (result != null && (result.Parent != null && result.ByExtendedProvider == false))
            {
                result = result.Parent;
                hierachyLevel++;
            }

            return result;
        }

        /// <summary>
        /// Builds the HelpObject chain root-first and picks each node's references in priority
        /// order: delegate, then IHelpReferenceProvider, then generated id. Returns false when
        /// HelpFocusedWidget is absent, the hierarchy is empty, or a node not served by the
        /// delegate holds a HandleByControl reference.
        /// </summary>
        private bool TryGetHelpObjectHierachy(IEnumerable<IParameter> parameters, out HelpObject rootObject)
        {
            rootObject = null;
            object focusedComponent;

            if (!Parameter.TryFindValueForParameter(parameters, "HelpFocusedWidget", out focusedComponent))
            {
                return false;
            }

            IList<object> helpObjectHierachy = CreateControlHierarchy(focusedComponent);

            HelpObject current = null;

            foreach (object hierachyComponent in helpObjectHierachy)
            {
                if (current == null)
                {
                    rootObject = current = new HelpObject();
                }
                else
                {
                    var child = new HelpObject {Parent = current};
                    current.Child = child;
                    current = child;
                }
                
                current.Component = hierachyComponent;
                HelpReference helpReference;
                
                // A non-default reference from the delegate takes precedence, and the
                // ByExtendedProvider mark changes trimming and skipping in
                // GetHelpReferencesByHelpObject.
                if (HelpReferenceByComponents.TryGetValue(current.Component, out helpReference))
                {
                    current.HelpReferences.Add(helpReference);
                    current.ByExtendedProvider = true;
                }
                else
                {
                    if (current.Component is IHelpReferenceProvider)
                    {
                        // The provider receives the focused component rather than its own node's
                        // component.
                        IEnumerable<HelpReference> helpReferences = ((IHelpReferenceProvider) current.Component).GetHelpReferences(focusedComponent);
                        current.HelpReferences.AddRange(helpReferences);
                    }
                    else
                    {
                        string id;
                        // A generated reference uses the path as Id and the namespace of the
                        // component's runtime type; a component without a path gets no reference,
                        // only a warning.
                        if (TryGetPathFromRootToControl(current.Component, helpObjectHierachy, out id))
                        {
                            var hr = new HelpReference
                                         {
                                             Id = id,
                                             Namespace = current.Component.GetType().Namespace
                                         };

                            current.HelpReferences.Add(hr);
                        }
                        else
                        {
                            Log.Warn(string.Format("Cannot generate id from component {0}", current.Component));
                        }
                    }

                    // Any HandleByControl reference aborts the whole lookup, leaving no help
                    // references at all; references from the delegate are not checked here.
                    if (current.HelpReferences.Any(x => x.DynamicHelpBehaviour == HelpBehaviour.HandleByControl))
                    {
                        return false;
                    }
                }
            }

            // False when CreateControlHierarchy returned an empty list.
            return rootObject != null;
        }

        // expensive
        private IDictionary<object, HelpReference> HelpReferenceByComponents
        {
            get
            {
                if (m_HelpReferenceByComponents == null)
                {
                    m_HelpReferenceByComponents = new Dictionary<object, HelpReference>();
                }

                // The delegate is enumerated on every access, which includes every node lookup in
                // the hierarchy loop, and new non-default pairs are added; a key already cached
                // keeps its first reference.
                foreach (KeyValuePair<object, HelpReference> pair in m_HelpReferencesByComponentDelegate())
                {
                    if (pair.Value.IsDefault || m_HelpReferenceByComponents.ContainsKey(pair.Key))
                    {
                        continue;
                    }

                    m_HelpReferenceByComponents.Add(pair);
                }

                return m_HelpReferenceByComponents;
            }
        }

        private ILog Log
        {
            // The logger is created once per instance, for the runtime subclass type.
            get { return m_Log ?? (m_Log = LogProvider.GetLogger(GetType())); }
        }

        #region Private

        /// <summary>
        /// Creates the list of components from the root component to the focused component.
        /// </summary>
        /// <param name="focusedComponent">The focused component.</param>
        /// <returns>The components of the hierarchy.</returns>
        protected abstract IList<object> CreateControlHierarchy(object focusedComponent);

        /// <summary>
        /// Tries to determine the component that determines which context help should be activated.
        /// </summary>
        /// <param name="parameters">The parameters.</param>
        /// <param name="focusedComponent">The focused component.</param>
        /// <returns>True if an object was found, false otherwise.</returns>
        protected abstract bool TryGetFocusedComponent(IEnumerable<IParameter> parameters, out object focusedComponent);

        /// <summary>
        /// Tries to get a path from the component to the root component.
        /// </summary>
        /// <param name="component">The component.</param>
        /// <param name="hierarchy">The hierarchy.</param>
        /// <param name="path">The path.</param>
        /// <returns><c>true</c> if path exists, <c>false</c> otherwise.</returns>
        /// <remarks>e.g. tree.grid.toolStrip</remarks>
        protected abstract bool TryGetPathFromRootToControl(object component, IList<object> hierarchy, out string path);

        #endregion

        ///<inheritdoc/>
        public virtual void Configure(HelpContextActivatorConfigurationData cfg)
        {
            // Both values are stored as given; the delegate must be set before any hierarchy
            // lookup.
            m_HelpReferencesByComponentDelegate = cfg.HelpReferencesByComponent;
            RootComponent = cfg.RootComponent;
        }

        #region Dtor

        /// <summary>
        /// Disposes this instance.
        /// </summary>
        public void Dispose()
        {
            m_HelpReferencesByComponentDelegate = null;

            // The finalizer only repeats the delegate reset, so it need not run after Dispose; the
            // cached dictionary is kept.
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Releases unmanaged resources and performs other cleanup operations before the
        /// <see cref="HelpContextActivator"/> is reclaimed by garbage collection.
        /// </summary>
        ~HelpContextActivator()
        {
            m_HelpReferencesByComponentDelegate = null;
        }

        #endregion

        #region Nested

        /// <summary>
        /// A node of the root-to-focused chain: the root has no Parent and the focused component's
        /// node has no Child.
        /// </summary>
        internal class HelpObject
        {
            private List<HelpReference> m_HelpReferences;

            public List<HelpReference> HelpReferences
            {
                // Created on first access, so HelpReferences is never null.
                get { return m_HelpReferences ?? (m_HelpReferences = new List<HelpReference>()); }
            }

            public HelpObject Parent { get; set; }

            public HelpObject Child { get; set; }

            public object Component { get; set; }

            /// <summary>
            /// True when the node's reference came from the delegate's component-to-reference
            /// pairs.
            /// </summary>
            public bool ByExtendedProvider { get; set; }
        }

        #endregion
    }
}

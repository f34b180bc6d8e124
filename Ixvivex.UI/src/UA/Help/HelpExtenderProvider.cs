using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Drawing.Design;
using System.Linq;
using System.ComponentModel;
using System.ComponentModel.Design;
using Ixvivex.Core.Runtime;
using Ixvivex.Core.Utilities;

namespace Ixvivex.UI.UA.Help
{
    /// <summary>
    /// Provides an ambient instance of a <see cref="IHelpManager"/> object to common UI components.
    /// </summary>
    [ProvideProperty("HelpReference", typeof(IComponent))]
    public class HelpExtenderProvider : Component, IExtenderProvider
    {
        private IComponentChangeService m_ChangeService;
        private IHelpManager m_Manager;
        /// <summary>
        /// Keyed by component using default equality. Entries are added both by GetHelpReference
        /// and by SetHelpReference.
        /// </summary>
        private readonly Dictionary<IComponent, HelpReference> m_ContextByComponent = new Dictionary<IComponent, HelpReference>();
        private IComponent m_Parent;

        /// <summary>
        /// Initializes a new instance of the <see cref="HelpExtenderProvider"/>.
        /// </summary>
        public HelpExtenderProvider()
        {
            // inform the manager about the components associated with his help system
            IServiceRegistry registry = ServiceRegistry.Instance;
            // The dictionary is still empty when this runs. References reach the manager through
            // SetHelpReference, and only once a manager was found here.
            if (registry != null)
            {
                if (registry.TryGetService(out m_Manager))
                {
                    foreach (var context in m_ContextByComponent)
                    {
                        m_Manager.RegisterReference(context.Key, context.Value);
                    }
                }
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="HelpExtenderProvider"/> class.
        /// </summary>
        /// <param name="parent">The parent.</param>
        public HelpExtenderProvider(IContainer parent)
            : this()
        {
            // parent must not be null. Adding sites this provider in the container.
            parent.Add(this);
        }

        #region IExtenderProvider

        /// <summary>
        /// Inherited from IExtenderProvider.
        /// </summary>
        /// <param name="candidate"></param>
        /// <returns></returns>
        public bool CanExtend(object candidate)
        {
            // Other HelpExtenderProvider instances are excluded, so providers never get a
            // HelpReference property themselves.
            return !(candidate is HelpExtenderProvider) && candidate is IComponent;
        }

        /// <summary>
        /// Returns true if this provider has a help context associated with the specified component.
        /// </summary>
        public bool HasHelpReference(IComponent component)
        {
            return m_ContextByComponent.ContainsKey(component);
        }

        /// <summary>
        /// Gets the <see cref="HelpReference"/> for the specified component.
        /// </summary> 
        /// <param name="component">The <see cref="IComponent"/> requesting the help context.</param>
        [Category("Help")]
        [Description("Gets a help reference")]
        public HelpReference GetHelpReference(IComponent component)
        {
            if (component == null)
            {
                return null;
            }

            HelpReference reference;
            
            // The first read creates and stores an empty reference, giving the designer an object
            // to edit in place. It is not registered with the manager, and HasHelpReference
            // returns true from then on.
            if (!m_ContextByComponent.TryGetValue(component, out reference))
            {
                reference = new HelpReference();
                m_ContextByComponent.Add(component, reference);
            }

            return reference;
        }

        ///<summary>
        /// Sets the help context for the specified component.
        ///</summary>
        /// <param name="value">The <see cref="HelpReference"/> to associate with the specified component.</param>
        /// <param name="component">The <see cref="IComponent"/> requesting the help context.</param>
        [Category("Help")]
        [Description("Sets a help reference")]
        public void SetHelpReference(IComponent component, HelpReference value)
        {
            if (component == null)
            {
                return;
            }

            // Null removes an existing mapping and unregisters the component from the manager.
            if (value == null && m_ContextByComponent.ContainsKey(component))
            {
                if (m_Manager != null)
                {
                    m_Manager.UnregisterReference(component);
                }
                m_ContextByComponent.Remove(component);
            }
            else
            {
                // The indexer replaces any previous reference. The manager is told again on every
                // set.
                m_ContextByComponent[component] = value;
                if (m_Manager != null)
                {
                    m_Manager.RegisterReference(component, value);
                }
            }
        }

        #endregion

        
        /// <summary>
        /// Gets or sets the parent.
        /// </summary>
        /// <value>The parent.</value>
        [Category("Help")]
        [Ixvivex.Core.Runtime.Globalization.LocalizableDisplayName(typeof(Properties.Resources), "DisplayNameParentXx")]
        [EditorBrowsable(EditorBrowsableState.Always)]
        public IComponent Parent
        {
            get { return m_Parent; }
            set { m_Parent = value; }
        }

        /// <summary>
        /// Gets or sets the <see cref="T:System.ComponentModel.ISite"/> associated with the <see cref="T:System.ComponentModel.Component"/>.
        /// </summary>
        /// <value></value>
        /// <returns>The <see cref="T:System.ComponentModel.ISite"/> object associated with the component; or null, if the component does not have a site.</returns>
        public override ISite Site
        {
            get
            {
                return base.Site;
            }
            set
            {
                if (value == null)
                {
                    // Losing the site clears Parent.
                    m_Parent = null;
                }
                else
                {
                    var host = value.GetService(typeof(IDesignerHost)) as IDesignerHost;
                    if (host != null)
                    {
                        // When sited in a designer, Parent defaults to the designer's root
                        // component.
                        m_Parent = host.RootComponent;
                    }

                    if (m_ChangeService != null)
                    {
                        // Unsubscribes from the previous change service first, so a re-site does
                        // not attach OnComponentRename twice.
                        m_ChangeService.ComponentRename -= new ComponentRenameEventHandler(OnComponentRename);
                    }
                    base.Site = value;

                    // Must follow base.Site: Component.GetService resolves services through the
                    // current site.
                    m_ChangeService = (IComponentChangeService)GetService(typeof(IComponentChangeService));
                    if (m_ChangeService != null)
                    {
                        m_ChangeService.ComponentRename += new ComponentRenameEventHandler(OnComponentRename);
                    }
                }
            }
        }

        /// <summary>
        /// Handles changes in components names.
        /// </summary>
        private void OnComponentRename(object sender, ComponentRenameEventArgs args)
        {
            var changedComponent = args.Component as IComponent;
            if (changedComponent == null)
            {
                return;
            }

            HelpReference reference;
            m_ContextByComponent.TryGetValue(changedComponent, out reference);
        }
    }
}

/*
 * A single shared message filter that, while active, watches the application's message loop. On
 * each key press or left mouse click it asks the help manager to activate the dynamic help
 * context. Callers get the one instance from TryGetDynamicHelpMessageFilter, then Activate and
 * Deactivate add it to or remove it from the application's filter list. The help manager is looked
 * up lazily from the service registry on first need.
 */
using System.Windows.Forms;

using Ixvivex.Core.Runtime;
using Ixvivex.Core.Runtime.Parameterization;
using Ixvivex.UI.UA.Help;

namespace Ixvivex.UI.WinForms
{
    internal class DynamicHelpMessageFilter : IMessageFilter
    {
        //It is a WM_KEYFIRST, but not defined in .NET
        private const int WmKeyDown = 0x0100;

        //It is a WM_LBUTTONDOWN
        private const int WmLeftMouseDown = 0x0201;

        private IHelpManager m_HelpManager;
        private static DynamicHelpMessageFilter m_DynamicHelpMessageFilter;

        /// <summary>
        /// Factory method. Returns an instance of <see cref="DynamicHelpMessageFilter"/>.
        /// </summary>
        internal static bool TryGetDynamicHelpMessageFilter(out DynamicHelpMessageFilter dynamicHelpMessageFilter)
        {
            // The instance is created on the first call, and later calls hand back the same
            // object, so every caller toggles one shared filter.
            if (m_DynamicHelpMessageFilter == null)
            {
                m_DynamicHelpMessageFilter = new DynamicHelpMessageFilter();
            }
            dynamicHelpMessageFilter = m_DynamicHelpMessageFilter;
            return dynamicHelpMessageFilter != null;
        }

        /// <summary>
        /// Private constructor of <see cref="DynamicHelpMessageFilter"/>.
        /// </summary>
        private DynamicHelpMessageFilter()
        {
        }

        private IHelpManager HelpManager
        {
            get
            {
                // Resolved on first use. If the registry or the service is missing, the field
                // stays null and the lookup is tried again on the next relevant message.
                if (m_HelpManager == null)
                {
                    IServiceRegistry serviceRegistry = ServiceRegistry.Instance;
                    if (serviceRegistry != null)
                    {
                        serviceRegistry.TryGetService(out m_HelpManager);
                        return m_HelpManager;
                    }
                }
                return m_HelpManager;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether this message filter is active.
        /// </summary>
        public bool Active { get; set; }

        public void Activate()
        {
            // The Active flag guards the call, so the filter is registered once however often
            // Activate runs, and Deactivate only removes what was added.
            if (Active == false)
            {
                Application.AddMessageFilter(this);
                Active = true;
            }
        }

        public void Deactivate()
        {
            if (Active)
            {
                Application.RemoveMessageFilter(this);
                Active = false;
            }
        }

        public bool PreFilterMessage(ref Message m)
        {
            if (m.Msg == WmKeyDown || m.Msg == WmLeftMouseDown)
            {
                IHelpManager helpManager = HelpManager;
                if (helpManager != null)
                {
                    helpManager.Activate("ixvivex.ui.workbench.dynamicHelpContextType", new IParameter[0]);
                }
            }
            // Returning false lets the message go on to its target control, so the help update
            // never consumes the key press or click.
            return false;
        }
    }
}

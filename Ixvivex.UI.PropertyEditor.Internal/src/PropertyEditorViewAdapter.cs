/*
 * Wraps the internal PropertyEditor control as a workbench view. The editor is either handed in
 * through Adapt or resolved lazily when Widget is first read, which fetches the container editor
 * from the property editor service and adds the extended property grid to it. Configure binds the
 * owning view part once and applies its configuration-bag options: edit mode, property sorting,
 * advanced tab and per-view selection. With showSelectionPerView set to true, the view follows the
 * selection of other parts until its own part closes. Refresh calls are passed on to the wrapped
 * editor.
 */
using System;
using System.Windows.Forms;

using Ixvivex.Core.Runtime;
using Ixvivex.UI.Workbench;

namespace Ixvivex.UI.PropertyEditor.Internal
{
    class PropertyEditorViewAdapter : Control, IAdapter, IView, UI.IRefreshable
    {
        #region Constructors

        /// <summary>
        /// Leaves the services and log provider unset; only the other constructor marks the control
        /// selectable.
        /// </summary>
        public PropertyEditorViewAdapter()
        {
        }

        public PropertyEditorViewAdapter(IPropertyEditorService propertyEditorService, IPageService pageService, ILogProvider logProvider)
        {
            m_LogProvider = logProvider;
            m_PropertyEditorService = propertyEditorService;
            m_PageService = pageService;

            // Selectable lets this control take keyboard focus.
            SetStyle(ControlStyles.Selectable, true);
        }

        #endregion

        #region IAdapter

        public virtual System.Type AdaptedType
        {
            get
            {
                return typeof(Ixvivex.UI.PropertyEditor.Internal.PropertyEditor);
            }
        }


        public void Adapt(object adaptee)
        {
            if (adaptee == null)
            {
                throw new ArgumentNullException("adaptee");
            }
            else if (adaptee.GetType() != AdaptedType)
            {
                throw new NotSupportedException(string.Format("This adapter only supports adapting the {0}.", this.AdaptedType));
            }

            m_Widget = (Control) adaptee;
            m_PropertyEditor = (Ixvivex.UI.PropertyEditor.Internal.PropertyEditor) adaptee;
            // Passes OwningViewPart as it stands, which is still null unless Configure has already
            // run.
            m_PropertyEditor.Configure(OwningViewPart);
        }

        public object Adapted
        {
            get
            {
                return m_Widget;
            }
        }

        #endregion

        #region IView

        public System.Windows.Forms.Control Widget
        {
            get
            {
                if (m_Widget == null)
                {
                    m_Widget = ResolvePropertyEditorControl();
                }

                return m_Widget;
            }
        }

        private Control ResolvePropertyEditorControl()
        {
            // The cast requires the resolver to return the internal PropertyEditor for this id;
            // any other editor type throws InvalidCastException.
            var resolvedEditor = (Ixvivex.UI.PropertyEditor.Internal.PropertyEditor)m_PropertyEditorService.Resolver.ResolveEditor(PropertyEditorContainerId);
            m_PropertyEditor = resolvedEditor;

            Ixvivex.UI.Editors.IEditor resolvedGrid = m_PropertyEditorService.Resolver.ResolveEditor("ixvivex.ui.propertyEditor.extendedPropertyGrid");
            // Adding only when absent keeps the grid from appearing twice if the resolved
            // container already holds it.
            if (!resolvedEditor.Contains(resolvedGrid))
            {
                resolvedEditor.Add(resolvedGrid);
            }

            return resolvedEditor;
        }

        /// <summary>
        /// Virtual so a subclass can host a different container; the base returns the standard
        /// container id.
        /// </summary>
        protected virtual string PropertyEditorContainerId
        {
            get
            {
                return "ixvivex.ui.propertyEditor.propertyEditor";
            }
        }


        public IViewPart OwningViewPart
        {
            get; private set;
        }

        public void Configure(IViewPart owningViewPart)
        {
            if (owningViewPart == null)
            {
                throw new ArgumentNullException("owningViewPart");
            }

            // OwningViewPart is write-once: the first call binds and configures it, and any later
            // call throws WriteOnceViolatedException, even with the same part.
            if (OwningViewPart == null)
            {
                OwningViewPart = owningViewPart;
                OwningViewPart.RaiseSelectionOnFocus = false;

                // Reading Widget resolves the editor if Adapt has not supplied one; a null result
                // only logs an error and leaves every option unapplied.
                if (Widget != null)
                {
                    m_PropertyEditor.Configure(owningViewPart);

                    // These run only after the editor has its part. Each reads one key from the
                    // part's ConfigurationBag and skips a missing or empty value.
                    ConfigureUserEditMode();
                    ConfigurePropertySorting();
                    ConfigureAdvancedTabUsage();

                    ConfigureSelectionPerView();
                }

                else
                {
                    Log.Error("Visual Control (EditorContainer) could not get initialized.");
                }
            }
            else
            {
                throw new WriteOnceViolatedException("OwningViewPart");
            }
        }

        private void ConfigureSelectionPerView()
        {
            if (OwningViewPart.ConfigurationBag.ContainsKey("showSelectionPerView"))
            {
                bool parsedValue;
                string paramValue = OwningViewPart.ConfigurationBag["showSelectionPerView"];

                // Only a value that parses as true subscribes, and Boolean.TryParse ignores case,
                // so "TRUE" counts; false or unparsable text leaves the view independent of other
                // parts.
                if (!string.IsNullOrEmpty(paramValue) && Boolean.TryParse(paramValue, out parsedValue) && parsedValue)
                {
                    m_PageService.SelectedPartChanged += OnSelectedPartChanged;
                    OwningViewPart.StateChanged +=OnOwningViewPartStateChanged;
                }
            }
        }

        private void OnOwningViewPartStateChanged(object sender, WorkbenchPartStateChangedEventArgs e)
        {
            // On Closed both handlers are removed, so the page service stops calling into a closed
            // view and no longer holds a reference to it.
            if (e.NewState == WorkbenchPartState.Closed)
            {
                m_PageService.SelectedPartChanged -= OnSelectedPartChanged;
                OwningViewPart.StateChanged -= OnOwningViewPartStateChanged;
            }
        }

        private void OnSelectedPartChanged(object sender, WorkbenchPartEventArgs e)
        {
            var part = e.Part as IViewPart;

            // Changes to this view's own part and to parts that are not view parts are ignored.
            if (part != null && part != OwningViewPart)
            {
                var selection = part.GetCurrentSelection();

                // For an object selection only SelectedElement is edited; any other selection
                // object is passed as it is. The part's TypeId goes along as the edit context.
                var objectSelection = selection as IObjectSelection;
                if (objectSelection != null)
                {
                    m_PropertyEditor.Edit(objectSelection.SelectedElement, e.Part.TypeId);
                }
                else
                {
                    m_PropertyEditor.Edit(selection, e.Part.TypeId);
                }
            }
        }

        private void ConfigureAdvancedTabUsage()
        {
            if (OwningViewPart.ConfigurationBag.ContainsKey("hideAdvancedTab"))
            {
                bool parsedValue;
                string paramValue = OwningViewPart.ConfigurationBag["hideAdvancedTab"];

                // The parsed flag, whether true or false, is passed straight to the editor.
                if (!string.IsNullOrEmpty(paramValue) && Boolean.TryParse(paramValue, out parsedValue))
                {
                    m_PropertyEditor.HideAdvancedTab(parsedValue);
                }
            }
        }

        private void ConfigurePropertySorting()
        {
            if (OwningViewPart.ConfigurationBag.ContainsKey("propertySorting"))
            {
                string paramValue = OwningViewPart.ConfigurationBag["propertySorting"];

                if (!string.IsNullOrEmpty(paramValue))
                {
                    try
                    {
                        // Parsing ignores case, so "alphabetical" matches
                        // PropertySort.Alphabetical; an unknown name throws ArgumentException,
                        // which is logged and leaves the sorting unchanged.
                        var propSortValue = (System.Windows.Forms.PropertySort)Enum.Parse(typeof(System.Windows.Forms.PropertySort), paramValue, true);
                        m_PropertyEditor.PropertySorting = propSortValue;
                    }
                    catch (ArgumentException ex)
                    {
                        Log.Error(ex);
                    }
                }
            }
        }

        private void ConfigureUserEditMode()
        {
            if (OwningViewPart.ConfigurationBag.ContainsKey("userEditMode"))
            {
                string paramValue = OwningViewPart.ConfigurationBag["userEditMode"];

                if (!string.IsNullOrEmpty(paramValue))
                {
                    try
                    {
                        // Same case-insensitive parse as the sorting option, here for
                        // UserEditMode; a bad name is logged and the mode stays as it was.
                        var editModeValue = (Ixvivex.UI.PropertyEditor.UserEditMode)Enum.Parse(typeof(Ixvivex.UI.PropertyEditor.UserEditMode), paramValue, true);
                        m_PropertyEditor.UserEditingMode = editModeValue;
                    }
                    catch (ArgumentException ex)
                    {
                        Log.Error(ex);
                    }
                }
            }
        }

        #endregion

        #region Logging
        private readonly ILogProvider m_LogProvider;
        private ILog m_Log;

        private ILog Log
        {
            get
            {
                if (m_Log == null)
                {
                    // Created on first use and keyed by the runtime type, so a subclass logs under
                    // its own type.
                    m_Log = m_LogProvider.GetLogger(this.GetType());
                }
                return m_Log;
            }
        }

        #endregion

        #region Variables

        private Control m_Widget;
        private PropertyEditor m_PropertyEditor;
        private readonly IPropertyEditorService m_PropertyEditorService;
        private readonly IPageService m_PageService;

        #endregion

        #region InitializeComponent

        private void InitializeComponent()
        {
            SuspendLayout();
            // 
            // PropertyEditorViewAdapter
            // 
            ResumeLayout(false);

        }

        #endregion

        #region IRefreshable methods

        void UI.IRefreshable.Refresh()
        {
            // Refresh() here is Control.Refresh, not this method, because explicit interface
            // members cannot be called by simple name; the wrapped editor refreshes afterwards if
            // Widget or Adapt has set it.
            Refresh();

            UI.IRefreshable refreshable = m_PropertyEditor;

            if (refreshable != null)
            {
                refreshable.Refresh();
            }
        }

        void UI.IRefreshable.RefreshSilently()
        {
            // As in Refresh, the control itself gets the normal Control.Refresh, while the wrapped
            // editor gets RefreshSilently instead.
            Refresh();

            UI.IRefreshable refreshable = m_PropertyEditor;

            if (refreshable != null)
            {
                refreshable.RefreshSilently();
            }
        }
        #endregion
    }
}

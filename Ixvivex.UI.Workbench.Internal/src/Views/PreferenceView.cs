using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Windows.Forms;

using Ixvivex.Core.Runtime;
using Ixvivex.Core.Runtime.Preference;
using Ixvivex.UI.Dialogs;
using Ixvivex.UI.Editors;
using Ixvivex.UI.Navigator;
using Ixvivex.UI.PropertyEditor;
using Ixvivex.UI.Workbench.Internal.Properties;

namespace Ixvivex.UI.Workbench.Internal.Views
{
    /// <summary>
    /// Represents the view containing the preference pages. The user can edit these
    /// preference pages using the <see cref="PreferenceView"/> as a tree navigator
    /// and the <see cref="PropertyEditor"/> as a viewer for the settings data 
    /// corresponding to the selected preference page.
    /// </summary>
    internal partial class PreferenceView : UserControl, IView, IDialogAware
    {
        #region Fields
        private readonly IPreferenceService m_PreferenceService;
        public const string NavigatorId = "ixvivex.preference.ui.internal.preferenceViewNavigator";
        private readonly INavigatorFactory m_NavigatorFactory;
        private readonly IExtensionRegistry m_ExtensionRegistry;
        private readonly IPropertyEditorService m_PropertyEditorService;
        private IPropertyEditor m_PropertyEditor;
        private IDialog m_OwningDialog;
        #endregion Fields

        /// <summary>
        /// Gets the preference service.
        /// </summary>
        /// <value>The preference service.</value>
        private IPreferenceService PreferenceService
        {
            get { return m_PreferenceService; }
        }

        /// <summary>
        /// Default constructor method. This constructor method
        /// needs the services containing the known preference
        /// pages and those used to build the navigator and the property editor.
        /// All services are inserted from the outside using constructor injection.
        /// </summary>
        /// <param name="extensionRegistry">The extension registry.</param>
        /// <param name="propertyEditorService">The property editor service, whose resolver the property editor takes.</param>
        /// <param name="navigatorFactory">The navigator factory.</param>
        /// <param name="preferenceService">The preference service.</param>
        public PreferenceView(IExtensionRegistry extensionRegistry,
            IPropertyEditorService propertyEditorService,
            INavigatorFactory navigatorFactory,
            IPreferenceService preferenceService)
        {
            m_ExtensionRegistry = extensionRegistry;
            m_PropertyEditorService = propertyEditorService;
            m_NavigatorFactory = navigatorFactory;
            m_PreferenceService = preferenceService;
            Initialize();
        }

        /// <summary>
        /// Gets the property editor.
        /// </summary>
        /// <value>The property editor.</value>
        private IPropertyEditor PropertyEditor
        {
            get
            {
                // Created on first access and cached; Initialize reads it, so in practice it is
                // built while the constructor runs.
                if (m_PropertyEditor == null)//will be created only on demand.
                {
                    IExtension propertyEditorExtension = m_ExtensionRegistry.GetExtension("ixvivex.ui.propertyEditor.propertyEditor");
                    m_PropertyEditor = propertyEditorExtension.BuildTransient<IPropertyEditor>();
                    m_PropertyEditor.Configure(m_PropertyEditorService.Resolver);
                    // A failed Trace.Assert reports but does not throw, so construction continues.
                    Trace.Assert(m_PropertyEditor.DefaultEditor != null, "PropertyEditor.DefaultEditor is null.");
                    m_PropertyEditor.InfoVisible = false;

                    //now set the flag to control user desired edit mode, using properties stored into
                    //settings class.
                    m_PropertyEditor.UserEditingMode = Settings.Default.PreferencesUserEditMode;
                    m_PropertyEditor.PropertySorting = System.Windows.Forms.PropertySort.CategorizedAlphabetical;
                }
                return m_PropertyEditor;
            }
        }

        /// <summary>
        /// Initializes the specified preference pages.
        /// </summary>
        private void Initialize()
        {
            // Must run first, because BuildNavigator adds controls to m_SplitContainer, which this
            // call creates.
            InitializeComponent();
            // The finally block resumes layout even if building the navigator or adding pages
            // throws; the exception still propagates.
            SuspendLayout();
            try
            {
                INavigator navigator = BuildNavigator();
                AddPreferencePages(navigator);
            }
            finally
            {
                Dock = DockStyle.Fill;
                Size = new Size(700, 500);
                ResumeLayout(true); //needed for proper painting of the 'SplitterContainer'
            }
            // Runs outside the try, after layout resumes, so an exception above leaves the right
            // panel empty.
            m_SplitContainer.Panel2.Controls.Add((Control)PropertyEditor);
        }

        private void AddPreferencePages(INavigator navigator)
        {
            // The filter applies to root pages only; pages below an included root are not checked
            // here.
            IEnumerable<IPreferencePage> pages = PreferenceService.GetRootPages();
            var elements = new List<IPreferencePage>();
            foreach (IPreferencePage page in pages)
            {
                if (IsIncluded(page))
                {
                    elements.Add(page);
                }
            }
            // Called even when every page is filtered out, which gives an empty tree.
            navigator.AddRootElements(elements);
        }

        private static bool IsIncluded(IPreferencePage page)
        {
            return WorkbenchConfiguration.Instance.PreferencePagesFilter.MeetsCriteria(page.Id);
        }

        /// <summary>
        /// Builds the navigator.
        /// </summary>
        private INavigator BuildNavigator()
        {
            // A null or empty id falls back to NavigatorId and is written back to the shared
            // configuration, so later readers see the default as well.
            string navigatorConfigId = WorkbenchConfiguration.Instance.PreferencesNavigatorConfigurationId;
            if (string.IsNullOrEmpty(navigatorConfigId))
            {
                navigatorConfigId = NavigatorId;
                WorkbenchConfiguration.Instance.PreferencesNavigatorConfigurationId = NavigatorId;
            }
            INavigator navigator = m_NavigatorFactory.CreateNavigator(navigatorConfigId);
            navigator.NodeClicked += OnNavigatorNodeClicked;
            m_SplitContainer.Panel1.Controls.Add(navigator as Control);
            return navigator;
        }

        /// <summary>
        /// Called when the a navigator node was clicked.
        /// </summary>
        /// <param name="sender">The event sender.</param>
        /// <param name="e">Event data.</param>
        private void OnNavigatorNodeClicked(object sender, NavigatorNodeClickEventArgs e)
        {
            // Needs Configure(IViewPart) to have run first, since OwningViewPart.Id is read on
            // every click.
            PropertyEditor.Edit(e.Tag, OwningViewPart.Id);
        }

        #region IView Members
        /// <summary>
        /// Gets the view part it belongs to.
        /// </summary>
        public IViewPart OwningViewPart { get; private set; }

        /// <summary>
        /// Configures this IView with his owning IViewPart.
        /// </summary>
        /// <param name="owningPart">The owning IViewPart.</param>
        public void Configure(IViewPart owningPart)
        {
            // Write-once: any second call throws, even with the same part. An initial null leaves
            // the slot open for a later call.
            if (OwningViewPart == null)
            {
                OwningViewPart = owningPart;
            }
            else
            {
                throw new WriteOnceViolatedException("OwningViewPart");
            }
        }

        /// <summary>
        /// Gets the view widget control.
        /// </summary>
        public Control Widget
        {
            get { return this; }
        }
        #endregion

        #region IDialogAware Members

        public IDialog OwningDialog
        {
            get
            {
                return m_OwningDialog;
            }
        }

        public void Configure(IDialog owningDialog)
        {
            // Same write-once rule as the view part, applied to the owning dialog.
            if (m_OwningDialog == null)
            {
                m_OwningDialog = owningDialog;
            }
            else
            {
                throw new WriteOnceViolatedException("OwningDialog");
            }
        }

        #endregion

        #region IComponent Members

        /// <summary>
        /// Control and Widget both return this instance.
        /// </summary>
        public object Control
        {
            get { return this; }
        }

        #endregion
    }
}

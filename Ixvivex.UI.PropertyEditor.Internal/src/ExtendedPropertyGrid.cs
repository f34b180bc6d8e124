using System;
using System.ComponentModel;
using System.Windows.Forms;
using Ixvivex.Core.Runtime;
using Ixvivex.Core.Utilities;
using Ixvivex.UI.Editors;
using Ixvivex.UI.Viewers;

namespace Ixvivex.UI.PropertyEditor.Internal
{
    /// <summary>
    /// Extended version for PropertyGrid and known as Property-Editor in UI-designs.
    /// </summary>
    [PropertyEditor(
        "ixvivex.ui.propertyEditor.extendedPropertyGrid",
        "ixvivex.ui.propertyEditor.internal",
        typeof(ExtendedPropertyGrid),
        Name = "Extended Property Grid")]        
    [LabelDecorator("extendedPropertyGridLabler", IconId = "defaulticons.extendedPropertyGrid")]
    [EditorContainerAssociation("extendedPropertyGrid2propertyEditor",
        "ixvivex.ui.propertyEditor.internal",
        "ixvivex.ui.propertyEditor.extendedPropertyGrid",
        "ixvivex.ui.propertyEditor.propertyEditor"
    )]
    internal class ExtendedPropertyGrid : 
        PropertyGrid,
        IEditor,
        IViewer,
        IExtensionAware,
        IConfigurable<IExtension>, 
        IConfigurable<ISelectionProvider>,
        IDisposableAware,
        ISupportUserEditingMode,
        IRefreshable
    {
        /// <summary>
        /// CTOR - Initializes an ExtendedPropertyGrid instance.
        /// </summary>
        public ExtendedPropertyGrid()
            : base() 
        {
            // All settings are applied here, before the grid is shown, so the first paint already
            // uses them.
            this.Initialize();
        }

        /// <summary>
        /// Initializes the PropertyGrid.
        /// </summary>
        private void Initialize()
        {
            // Toolbar visibility...
            this.ToolbarVisible = true;

            // PropertySort...
            this.PropertySort = PropertySort.NoSort;

            // Mono's grid drops a first BrowsableAttributes set that comes before the attributes
            // were ever read, which would leave the basic tab listing every property.
            this.BrowsableAttributes = this.BrowsableAttributes;

            // ShowDescriptionPanel (aka HelpVisible)
            if(Utils.ReadAppSetting("ExtendedPropertyGridShowDescriptionPanel", true) == false)
            {
                // The description panel is shown unless the app setting is explicitly false; when
                // the setting is missing, the default is true.
                this.HelpVisible = false;
            }
            else
            {
                this.HelpVisible = true;
            }
        }

        /// <summary>
        /// OnEnter as virtual method. This method is called as an eventhandler when the PropertyGrid got the focus.
        /// It will set all property values to the editing mode.
        /// </summary>
        protected override void OnEnter(System.EventArgs e)
        {
            // Editing is begun on the objects before the base handler runs, so any focus handling
            // further down already sees them in edit mode.
            this.SwitchEditing(true );
            base.OnEnter(e);
        }

        /// <summary>
        /// OnLeave as virtual method. This method is called as an eventhandler when the PropertyGrid lost the focus. 
        /// It will end the editing mode of all property values.
        /// </summary>
        protected override void OnLeave(System.EventArgs e)
        {
            // EndEdit is called before the base handler, so changes are committed while the grid
            // still holds the same selection.
            this.SwitchEditing(false);
            base.OnLeave(e);
        }

        private void SwitchEditing(bool on)
        {
            // A single selection and a multiple selection are both visited. An object found in
            // both will get BeginEdit or EndEdit twice.
            if(SelectedObject != null)
                SwitchEditing(on, SelectedObject);

            if(SelectedObjects != null)
            {
                foreach (object item in SelectedObjects)
                {
                    SwitchEditing(on, item);
                }
            }
        }


        /// <summary>
        /// Objects that do not implement IEditableObject are skipped without any error.
        /// </summary>
        private static void SwitchEditing(bool on, object item)
        {
            IEditableObject editableObject = item as IEditableObject;
            if(editableObject != null)
            {
                if(on)
                    editableObject.BeginEdit();
                else
                    editableObject.EndEdit();
            }
        }


        private ToolStrip m_Toolbox;
        /// <summary>
        /// Gets the Toolbox (as a ToolStrip instance).
        /// </summary>
        public ToolStrip Toolbox
        {
            // The toolbox is created on first use so that the ToolbarVisible setter, which is
            // called from Initialize, always has an instance to work on.
            get
            {
                // Did we already create this instance?
                if (m_Toolbox == null)
                {
                    // No! - Let's create the instance....
                    m_Toolbox = new ToolStrip();
                }

                // Return the Toolbox...
                return m_Toolbox;
            }
            set
            {
                m_Toolbox = value;
            }
        }


        /// <summary>
        /// Gets or sets whether the Toolbox is visible or not.
        /// </summary>
        public override bool ToolbarVisible
        {
            get
            {
                // The built-in toolbar is forced hidden on every get and set, so only the custom
                // Toolbox is ever visible. The value read back comes from the Toolbox.
                base.ToolbarVisible = false;
                return this.Toolbox.Visible;
            }
            set
            {
                base.ToolbarVisible = false;
                this.Toolbox.Visible = value;
            }
        }

        #region IEditor

        /// <summary>
        /// Clears the bound data out of the PropertyGrid.
        /// </summary>
        public void ClearBoundData()
        {
            // Both selections are cleared, since either one may be holding the bound data.
            this.SelectedObject =null;
            this.SelectedObjects = null;
        }

        /// <summary>
        /// Sets a single value to the ExtendedPropertyGrid
        /// </summary>
        /// <param name="value"></param>
        /// <param name="context"></param>
        public void Edit(object value, string context)
        {
            // Mode is set before the selection, so anything reacting to the new selection already
            // sees the right mode.
            Mode = ViewerMode.EditSingleValue;
            SelectedObject = value;
        }

        /// <summary>
        /// Sets a list of values to the ExtendedPropertyGrid.
        /// </summary>
        /// <param name="values"></param>
        /// <param name="context"></param>
        public void Edit(object[] values, string context)
        {
            Mode = ViewerMode.EditMultipleValues;
            SelectedObjects = values;
        }

        /// <summary>
        /// Determines whether the ExtendedPropertyGrid can edit the value.
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        public bool CanEdit(object value)
        {
            // Any non-null value is accepted; the grid shows whatever public properties the value
            // has.
            return value != null;
        }

        /// <summary>
        /// Determines whether the ExtendedPropertyGrid can edit the values.
        /// </summary>
        /// <param name="values"></param>
        /// <returns></returns>
        public bool CanEdit(object[] values)
        {
            // An empty array is rejected, so MultiEdit always gets at least one object.
            return values != null && values.Length != 0;
        }

        ///<summary>
        /// This property indicates if the editor (or viewer) will cached and reused or if it will be created newly for every view or edit.
        ///</summary>
        public virtual bool IsCached
        {
            get { return true; }
        }

        #endregion

        #region IViewer

        /// <summary>
        /// Sets a value for display.
        /// </summary>
        /// <param name="value"></param>
        public void View(object value)
        {
            Mode = ViewerMode.ViewSingleValue;
            SelectedObject = value;
        }

        /// <summary>
        /// Sets a list of values for display.
        /// </summary>
        /// <param name="values"></param>
        public void View(object[] values)
        {
            Mode = ViewerMode.ViewMultipleValues;
            SelectedObjects = values;
        }

        /// <summary>
        /// The single value currently displayed by this component.
        /// </summary>
        public object Value
        {
            get { return SelectedObject; }
        }

        /// <summary>
        /// Indicates that the list of values is supported.
        /// </summary>
        public bool SupportsMultipleValues
        {
            get { return true; }
        }

        /// <summary>
        /// The list of values currently displayed by this component.
        /// </summary>
        public object[] Values
        {
            get { return SelectedObjects; }
        }

        #endregion

        #region IPropertyEditor

        private ViewerMode m_Mode;
        /// <summary>
        /// Gets the mode the currently loaded data is viewed in.
        /// </summary>
        public ViewerMode Mode
        {
            get { return m_Mode; }
            private set { m_Mode = value; }
        }

        #endregion

        #region IConfigurable

        private IExtension m_Extension;
        /// <summary>
        /// Gets the configured extension instance.
        /// </summary>
        public IExtension Extension
        {
            get { return m_Extension;}
        }

        /// <summary>
        /// Implements IConfigurable for IExtension.
        /// </summary>
        /// <param name="cfg"></param>
        public void Configure(IExtension cfg)
        {
            if(cfg == null)
            {
                throw new ArgumentNullException("cfg");
            }

            if(m_Extension != null)
            {
                // The extension can be configured only once; a second call throws even when the
                // same instance is passed again.
                throw new WriteOnceViolatedException("Extension");
            }

            m_Extension = cfg;
        }

        private ISelectionProvider m_SelectionProvider;

        /// <summary>
        /// Defines the SelectionProvider for this property editor.
        /// </summary>
        /// <param name="cfg"></param>
        public void Configure(ISelectionProvider cfg)
        {
            if(cfg == null)
            {
                throw new ArgumentNullException("cfg");
            }

            // Like the extension, the selection provider can be set only once.
            if(m_SelectionProvider == null)
                m_SelectionProvider = cfg;
            else
                throw new WriteOnceViolatedException("m_SelectionProvider");
        }
        #endregion

        #region ISupportUserEditingMode

        public bool UserEditingModeSupported
        {
            get
            {
                return true;
            }
        }

        #endregion

        #region Explicit interface implementations

        void Viewers.IViewer.Update()
        {
           Update();
        }

        void IRefreshable.Refresh()
        {
            Refresh();
        }

        void IRefreshable.RefreshSilently()
        {
            // A silent refresh does the same as a normal refresh here, because the grid raises no
            // extra notifications.
            Refresh();
        } 
        #endregion

        bool IDisposableAware.IsDisposed
        {
            get { return IsDisposed; }
        }
    }
}

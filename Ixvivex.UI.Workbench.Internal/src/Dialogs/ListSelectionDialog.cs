#region Using Directives

using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;

using Ixvivex.Core.Runtime;
using Ixvivex.Core.Runtime.Globalization;
using Ixvivex.Core.Utilities;
using Ixvivex.UI.Dialogs;
using Ixvivex.UI.WinForms.Dialogs;

#endregion

namespace Ixvivex.UI.Workbench.Internal.Dialogs
{
    /// <summary>
    ///   Represents a Dialog that makes use of the Framework's list control to present different
    ///   selection options to the user.
    /// </summary>
    internal class ListSelectionDialog : Dialog, IListSelectionDialog
    {
        private ListWrapControl m_ListControl;
        private readonly ILabelDecoratorService m_LabelDecoratorService;

        /// <summary>
        ///   Initialize a new instance of the <see cref="ListSelectionDialog"/> class.
        /// </summary>
        /// <remarks>
        ///   This constructor is required for the Forms Designer support.
        /// </remarks>
        public ListSelectionDialog()
        {
            this.Initialize();
        }

        /// <summary>
        ///   Initialize a new instance of the <see cref="ListSelectionDialog"/> class.
        /// </summary>
        /// <param name="labelDecoratorService">
        ///   Service to decorate label objects to display to the user.
        /// </param>
        /// <param name="globalizationService">
        ///   The service to use for i18n purposes.
        /// </param>
        /// <param name="statusService">
        ///   The service to use for displaying status information.
        /// </param>
        /// <param name="logProvider">
        ///   The log provider to use for logging.
        /// </param>
        /// <param name="iconResourceService">
        ///   The service to use to access the built-in icons.
        /// </param>
        public 
        ListSelectionDialog (ILabelDecoratorService labelDecoratorService,
                             [NotNull] IGlobalizationService globalizationService,
                             IStatusService statusService,
                             ILogProvider logProvider,
                             IIconResourceService iconResourceService)
            : base(globalizationService, statusService, logProvider, iconResourceService)
        {
            // The decorator must be stored before Initialize runs, because Initialize passes it to
            // the list control.
            m_LabelDecoratorService = labelDecoratorService;
            this.Initialize();
        }

         private void 
         Initialize ()
         {
             // In the designer no list control is created, so the list members must not be used at
             // design time.
             if (this.DesignMode == false)
             {
                 this.m_ListControl = new ListWrapControl(false, m_LabelDecoratorService);
                 this.Content = this.m_ListControl;
             }
         }

        #region IListSelectionDialog Members

        /// <summary>
        ///   Gets/sets selected items.
        /// </summary>
        public IList
        SelectedItems
        {
            get { return this.m_ListControl.SelectedItems; }
            set { this.m_ListControl.SelectedItems = value; }
        }

        #endregion

        #region IIdentifiable Members

        string IIdentifiable<string>.Id
        {
            get { return base.Id; }
        }

        #endregion

        #region IList Members

        /// <summary>
        ///   Gets the elements this selection dialog offers the user to select from.
        /// </summary>
        public IList
        Elements
        {
            // The live item collection is returned, so changes made to it show up directly in the
            // list.
            get { return this.m_ListControl.Items(); }
        }

        #endregion

        #region Windows Form Designer generated code

        /// <summary>
        ///   Initializes the component and all required internal objects.
        /// </summary>
        private void InitializeComponent ()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(ListSelectionDialog));
            this.splitContainerMain.SuspendLayout();
            this.SuspendLayout();
            // 
            // panelContent
            // 
            resources.ApplyResources(this.panelContent, "panelContent");
            // 
            // splitContainerMain
            // 
            resources.ApplyResources(this.splitContainerMain, "splitContainerMain");
            // 
            // $this
            // 
            resources.ApplyResources(this, "$this");
            this.ContentSize = new System.Drawing.Size(1402, 236);
            this.Name = "ListSelectionDialog";
            this.splitContainerMain.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion

    }

    /// <summary>
    ///   Internal implementation of a framework <see cref="IDialogAware"/> control hosting
    ///   the core framework list control.
    /// </summary>
    public class ListWrapControl : UserControl, IDialogAware
    {
        private ListBox m_List;
        private bool m_IsCheckedList;
        private ILabelDecoratorService m_LabelDecoratorService;

        public ListWrapControl (bool isCheckedList, ILabelDecoratorService labelDecoratorService)
        {
            this.m_IsCheckedList = isCheckedList;
            this.m_LabelDecoratorService = labelDecoratorService;
            this.InitializeComponent();
        }

        private void InitializeComponent ()
        {
            this.SuspendLayout();
            // The list is the dialog's content control; its items show by their decorated names.
            this.m_List = this.m_IsCheckedList ? new CheckedListBox { CheckOnClick = true } : new ListBox();
            this.m_List.FormattingEnabled = true;
            this.m_List.Format += this.GetFormat;
            this.Name = "ListWrapControl";
            this.ResumeLayout(false);
        }

        internal ListBox.ObjectCollection 
        Items ()
        {
            return this.m_List.Items;
        }

        internal IList 
        SelectedItems
        {
            get
            {
                if (this.m_IsCheckedList == true)
                {
                    // When built as a checked list, the checked items count as the selection, not
                    // the highlighted ones.
                    return (this.m_List as CheckedListBox).CheckedItems;
                }
                else
                {
                    return this.m_List.SelectedItems;
                }
            }
            set
            {
                // The setter only adds to the existing selection and clears the plain selection
                // first. In checked mode existing checks are not cleared.
                this.m_List.SelectedItems.Clear();
                foreach (object m in value)
                {
                    // Values not found in the list are ignored without an error. Setting null
                    // throws, because of the foreach.
                    if (m_List.Items.Contains(m))
                    {
                        if (this.m_IsCheckedList == true)
                        {
                            (this.m_List as CheckedListBox).SetItemChecked(m_List.Items.IndexOf(m), true);
                        }
                        else
                        {
                            this.m_List.SelectedItems.Add(m);
                        }
                    }
                }
            }
        }

        public void GetFormat(object sender, ListControlConvertEventArgs e)
        {
            // Items are displayed by the name the label decorator gives them.
            e.Value = m_LabelDecoratorService.GetName(e.ListItem);
        }

        public IDialog OwningDialog
        {
            get { return this.m_OwningDialog; }
        }

        public void Configure (IDialog owningDialog)
        {
            // The owning dialog is write-once, the same as in DialogAdapter, but a violation
            // throws a platform configuration exception here.
            if (this.m_OwningDialog == null)
            {
                this.m_OwningDialog = owningDialog;
            }
            else
            {
                throw new PlatformConfigurationException("Write Once Configuration Violation");                
            }
        }

        public object Control
        {
            // This returns the inner list box, not this user control.
            get { return this.m_List; }
        }
        private IDialog m_OwningDialog;
    }
}

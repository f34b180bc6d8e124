/*
 * Shows a list inside a Dialog and exposes it through IListSelectionDialog: InitializeComponent
 * builds a ListWrapControl, makes it the dialog's Content, and SelectedItems and Elements then
 * read from and write to that control.
 */
namespace Ixvivex.UI.Workbench.Internal.Dialogs
{
    using System.Collections;
    using Ixvivex.UI.Dialogs;
    using Ixvivex.Core.Runtime;
    using Ixvivex.UI.WinForms.Dialogs;
    using Ixvivex.Core.Runtime.Globalization;
    using Ixvivex.Core.Utilities;

    /// <summary>
    /// CheckedListSelectionDialog.
    /// </summary>
    internal class CheckedListSelectionDialog : Dialog, IListSelectionDialog
    {
        ListWrapControl m_ListControl;

        readonly ILabelDecoratorService m_LabelDecoratorService;

        /// <summary>
        /// This constructor leaves m_LabelDecoratorService unset, so the list control is built with
        /// a null decorator.
        /// </summary>
        internal CheckedListSelectionDialog() {
            InitializeComponent();
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        public CheckedListSelectionDialog(ILabelDecoratorService labelDecoratorService, [NotNull]IGlobalizationService globalizationService, IStatusService statusService, ILogProvider logProvider, IIconResourceService iconResourceService) : base(globalizationService, statusService, logProvider, iconResourceService) {
            // The decorator must be stored before InitializeComponent, which passes it to the new
            // ListWrapControl; in the other order the control would receive null.
            m_LabelDecoratorService = labelDecoratorService;
            InitializeComponent();
        }
        void InitializeComponent() {
            m_ListControl = new ListWrapControl(true, m_LabelDecoratorService);

            Content = m_ListControl;
            this.Name = "CheckedListSelectionDialog";
            this.ResumeLayout(false);
        }

        public IList SelectedItems
        {
            get { return m_ListControl.SelectedItems; }
            set { m_ListControl.SelectedItems = value; }
        }

        string IIdentifiable<string>.Id
        {
            get { return Id; }
        }

        public IList Elements
        {
            get { return m_ListControl.Items(); }
        }
    }
}

/*
 * Dialog that lists validation failures as rows of property name and message, with a single Ok
 * button. The service constructor builds the list view, localizes the title and both column
 * headers through the globalization service, and sets the buttons. Callers add one row per invalid
 * value with AddInvalidValue before showing the dialog.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Ixvivex.Core.Runtime;
using Ixvivex.Core.Runtime.Globalization;
using Ixvivex.UI.Dialogs;
using Ixvivex.UI.WinForms.Dialogs;

using Ixvivex.UI;

namespace Ixvivex.DomainModel.UI.Internal {

    [Extension("ixvivex.domainModel.ui.validationResultDialog", "ixvivex.domainModel.ui.internal", "ixvivex.ui.dialogs", typeof(ValidationResultDialog))]
    public class ValidationResultDialog : Dialog, IValidationResultDialog {
        
        readonly IGlobalizationService m_GlobalizationService;
        IContainer components = null;
		ListView listView1;
		ColumnHeader m_PropertyNameColumnHeader;
		ColumnHeader m_ErrorMessageColumnHeader;

		/// <summary>
		/// Skips InitializeComponent and Localize; the list view and column headers exist only on
		/// instances made with the service constructor.
		/// </summary>
		public ValidationResultDialog() { }

		public ValidationResultDialog(IGlobalizationService globalizationService, IStatusService statusService, ILogProvider logProvider, IIconResourceService iconResourceService)
			: base(globalizationService, statusService, logProvider, iconResourceService){
			if (globalizationService == null) {
				throw new ArgumentNullException("globalizationService");
			}
            m_GlobalizationService = globalizationService;
			// Must run before Localize, which sets the texts of the column headers created here.
			InitializeComponent();

			Localize();
			Buttons = new ButtonType[] { ButtonType.Ok };
		}

        void Localize() {
            Title = I18N.Localize( "ixvivex.domainModel.ui.dialogs.validationResult.title", m_GlobalizationService);
			m_PropertyNameColumnHeader.Text = I18N.Localize( "ixvivex.domainModel.ui.propertyName.columnHeader", m_GlobalizationService);
            m_ErrorMessageColumnHeader.Text = I18N.Localize( "ixvivex.domainModel.ui.message.columnHeader",  m_GlobalizationService);
        }

		public void AddInvalidValue(string propertyName, string message) {
			var newItem = new ListViewItem(propertyName);
			newItem.SubItems.Add(new ListViewItem.ListViewSubItem(newItem, message));
			listView1.Items.Add(newItem);
			// Columns are resized after each added row so their widths fit the header text.
			listView1.AutoResizeColumns(ColumnHeaderAutoResizeStyle.HeaderSize);
		}

		protected override void Dispose( bool disposing ) {
			if( disposing && components != null ) {
				components.Dispose();
			}
			base.Dispose( disposing );
		}

		/// <summary>
		/// Lays out the list view in detail view with non-clickable headers, applies resources to
		/// the inherited panels, sets a content size of 445 by 87, and gives the list view child
		/// index 0 last so it comes before the split container in the control order.
		/// </summary>
		void InitializeComponent() {
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ValidationResultDialog));
			this.listView1 = new System.Windows.Forms.ListView();
			this.m_PropertyNameColumnHeader = new System.Windows.Forms.ColumnHeader();
			this.m_ErrorMessageColumnHeader = new System.Windows.Forms.ColumnHeader();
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
			// panelButtons
			// 
			resources.ApplyResources(this.panelButtons, "panelButtons");
			// 
			// listView1
			// 
			this.listView1.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.m_PropertyNameColumnHeader,
            this.m_ErrorMessageColumnHeader});
			resources.ApplyResources(this.listView1, "listView1");
			this.listView1.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
			this.listView1.Name = "listView1";
			this.listView1.UseCompatibleStateImageBehavior = false;
			this.listView1.View = System.Windows.Forms.View.Details;
			// 
			// m_PropertyNameColumnHeader
			// 
			resources.ApplyResources(this.m_PropertyNameColumnHeader, "m_PropertyNameColumnHeader");
			// 
			// m_ErrorMessageColumnHeader
			// 
			resources.ApplyResources(this.m_ErrorMessageColumnHeader, "m_ErrorMessageColumnHeader");
			// 
			// $this
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ContentSize = new System.Drawing.Size(445, 87);
			this.Controls.Add(this.listView1);
			this.Name = "ValidationResultDialog";
			this.Controls.SetChildIndex(this.splitContainerMain, 0);
			this.Controls.SetChildIndex(this.listView1, 0);
			this.splitContainerMain.ResumeLayout(false);
			this.ResumeLayout(false);

		}
    }
}

#region Using Directives

using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using Ixvivex.Core.Runtime;
using Ixvivex.Core.Runtime.Globalization;
using Ixvivex.Core.Utilities;
using Ixvivex.UI.Dialogs;

#endregion

namespace Ixvivex.UI.Workbench.Internal.Dialogs
{
    /// <summary>
    ///   Represents a Message Dialog that has additional details text part
    ///   that can be shown or hidden. This concept is also known as <i>"Dialog with Details"</i> or
    ///   <i>"Expand Dialog"</i>.
    /// </summary>
    internal class DetailedMessageDialog : MessageDialog, IDetailedMessageDialog
    {
        #region Non-Public API

        /// <summary>
        ///   Initialize a new instance of the <see cref="DetailedMessageDialog"/> class.
        /// </summary>
        /// <remarks>
        ///   This constructor is required for the Forms Designer support.
        /// </remarks>
        internal DetailedMessageDialog()
        {
            // This call is required by the Windows Form Designer.
            this.InitializeComponent();
            // Layout is suspended so that moving the message content into the details container
            // does not trigger an intermediate layout pass with the content parented twice or not
            // at all.
            this.SuspendLayout();

            // Add controls to manage the details part of the dialog.
            this.panelContent.Controls.Add(this.DetailsSplitContainer);
            // Move the default content to the above
            this.DetailsSplitContainer.Panel1.Controls.Add(this.messageContent);

            // Restore the visual layouting.
            this.ResumeLayout(true);
        }

        /// <summary>
        ///   Initialize a new instance of the <see cref="DetailedMessageDialog"/> class.
        /// </summary>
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
        DetailedMessageDialog ([NotNull] IGlobalizationService globalizationService,
                               IStatusService statusService,
                               ILogProvider logProvider,
                               IIconResourceService iconResourceService)
            : base(globalizationService, statusService, logProvider, iconResourceService)
        {
            // This call is required by the Windows Form Designer.
            this.InitializeComponent();
            this.SuspendLayout();

            // Add controls to manage the details part of the dialog.
            this.panelContent.Controls.Add(this.DetailsSplitContainer);
            // Move the default content to the above
            this.DetailsSplitContainer.Panel1.Controls.Add(this.messageContent);

            // Restore the visual layouting.
            this.ResumeLayout(true);
        }

        /// <summary>
        ///   The details string that should be displayed in the details part.
        /// </summary>
        public string Details
        {
            // The value is read straight from the text box, so it returns whatever the box
            // currently holds, including text set through the designer resources.
            get { return this.DetailsTextBox.Text; }
            set { this.DetailsTextBox.Text = value; }
        }

        private void DetailsLinkedLabel_Click (object sender, EventArgs e)
        {
            // Both values are captured before anything is resized, because the resize and the
            // collapse toggle below change the splitter and panel heights.
            int current_splitDistance = this.DetailsSplitContainer.SplitterDistance;
            int current_panel1Size = this.DetailsSplitContainer.Panel1.Height;

            // Keep the current size of the details panel if it is currently visible.
            if (this.DetailsSplitContainer.Panel2Collapsed == false)
            {
                // Remembering the visible details height lets the next expand restore the size the
                // user last left it at; until the first collapse the default of 200 pixels is
                // used.
                this.m_LastPanel2Height = this.DetailsSplitContainer.Panel2.Height;
            }

            // To prefent WinForms from doing strange things, suspend
            // all automatic re-adjusting while we are about to hide/show the details part.
            this.SuspendLayout();
            // The finally block guarantees ResumeLayout runs even if resizing throws, so the form
            // is never left with layout suspended.
            try
            {
                // Expand dialog if needed
                int newHeight = this.DetailsSplitContainer.Panel2Collapsed
                    ? this.Size.Height + this.m_LastPanel2Height + 4
                    : current_splitDistance + this.DetailsSplitContainer.Margin.Size.Height + 16 + this.panelButtons.Height + (2 * this.panelButtons.Margin.Size.Height);
                // When expanding, the form grows by the remembered details height plus a 4 pixel
                // gap, e.g. a height of 300 with 200 remembered gives 504. When collapsing, the
                // height is rebuilt from the splitter distance, the margins, a fixed 16 pixels and
                // the button panel, so that only the upper part remains.
                this.Size = new Size(this.Size.Width, newHeight);

                // Toggle Visibility of Details and Label.
                this.DetailsSplitContainer.Panel2Collapsed = !this.DetailsSplitContainer.Panel2Collapsed;
                // The ampersand makes D the keyboard mnemonic in both label states.
                this.DetailsLinkedLabel.Text = this.DetailsSplitContainer.Panel2Collapsed
                    ? "Show &Details"
                    : "Hide &Details";
            }
            finally
            {
                // Now it is safe to update the dialog layout again.
                this.ResumeLayout(true);
            }

            // Restore the splitter distance to its original position.
            // This must be done outside the SuspendLayout()..ResumeLayout() block as the positions of
            // the controls may not have been properly stabilized yet inside it.
            this.DetailsSplitContainer.SplitterDistance = current_panel1Size;

            // Invoke event delegate
            ShowDetailsClicked.InvokeSafe(this, EventArgs.Empty);
        }

        #endregion

        #region IDetailedMessageDialog Members

        /// <summary>
        ///   An event which is triggered when the user clicks the "Show Details" / "Hide Details" link.
        /// </summary>
        public event EventHandler<EventArgs> ShowDetailsClicked;

        /// <summary>
        ///   Gets a value indicating whether the details part of the Message Dialog is displayed.
        /// </summary>
        public bool DetailsExpanded
        {
            get { return (this.DetailsSplitContainer.Panel2Collapsed == false); }
        }

        #endregion

        #region IDisposable Members

        /// <summary>
        ///   Releases the unmanaged resources used by the <see cref="DetailedMessageDialog"/> and
        ///   optionally releases the managed resources.
        /// </summary>
        /// <param name="disposing">
        ///   <see langword="true"/> to release both managed and unmanaged resources; <see langword="false"/>
        ///   to release only unmanaged resources.
        /// </param>
        protected override void Dispose (bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }

            base.Dispose(disposing);
        }

        #endregion

        #region Windows Form Designer generated code

        /// <summary>
        ///   This method is required for Windows Forms designer support.
        /// </summary>
        /// <remarks>
        ///   Do not change the method contents inside the source code editor. The Forms designer might
        ///   not be able to load this method if it was changed manually.
        /// </remarks>
        private void InitializeComponent ()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(DetailedMessageDialog));
            this.DetailsSplitContainer = new System.Windows.Forms.SplitContainer();
            this.pnlDetailsButton = new System.Windows.Forms.Panel();
            this.DetailsLinkedLabel = new System.Windows.Forms.LinkLabel();
            this.pnlDetails = new System.Windows.Forms.Panel();
            this.DetailsTextBox = new System.Windows.Forms.TextBox();
            this.panelContent.SuspendLayout();
            this.splitContainerMain.SuspendLayout();
            this.DetailsSplitContainer.Panel1.SuspendLayout();
            this.DetailsSplitContainer.Panel2.SuspendLayout();
            this.DetailsSplitContainer.SuspendLayout();
            this.pnlDetailsButton.SuspendLayout();
            this.pnlDetails.SuspendLayout();
            this.SuspendLayout();
            // 
            // messageContent
            // 
            resources.ApplyResources(this.messageContent, "messageContent");
            // 
            // panelContent
            // 
            this.panelContent.Controls.Add(this.DetailsSplitContainer);
            resources.ApplyResources(this.panelContent, "panelContent");
            this.panelContent.Controls.SetChildIndex(this.messageContent, 0);
            this.panelContent.Controls.SetChildIndex(this.DetailsSplitContainer, 0);
            // 
            // splitContainerMain
            // 
            resources.ApplyResources(this.splitContainerMain, "splitContainerMain");
            // 
            // panelButtons
            // 
            resources.ApplyResources(this.panelButtons, "panelButtons");
            // 
            // DetailsSplitContainer
            // 
            resources.ApplyResources(this.DetailsSplitContainer, "DetailsSplitContainer");
            // Fixing Panel1 means that resizing the form changes only the details panel's height,
            // which keeps the message area stable when the dialog grows or shrinks.
            this.DetailsSplitContainer.FixedPanel = System.Windows.Forms.FixedPanel.Panel1;
            this.DetailsSplitContainer.Name = "DetailsSplitContainer";
            // 
            // DetailsSplitContainer.Panel1
            // 
            this.DetailsSplitContainer.Panel1.Controls.Add(this.pnlDetailsButton);
            // 
            // DetailsSplitContainer.Panel2
            // 
            this.DetailsSplitContainer.Panel2.Controls.Add(this.pnlDetails);
            // The details start hidden, so DetailsExpanded is false and the link text begins in
            // its show state.
            this.DetailsSplitContainer.Panel2Collapsed = true;
            // 
            // pnlDetailsButton
            // 
            this.pnlDetailsButton.Controls.Add(this.DetailsLinkedLabel);
            resources.ApplyResources(this.pnlDetailsButton, "pnlDetailsButton");
            this.pnlDetailsButton.Name = "pnlDetailsButton";
            // 
            // DetailsLinkedLabel
            // 
            resources.ApplyResources(this.DetailsLinkedLabel, "DetailsLinkedLabel");
            this.DetailsLinkedLabel.Name = "DetailsLinkedLabel";
            this.DetailsLinkedLabel.TabStop = true;
            this.DetailsLinkedLabel.Click += new System.EventHandler(this.DetailsLinkedLabel_Click);
            // 
            // pnlDetails
            // 
            this.pnlDetails.Controls.Add(this.DetailsTextBox);
            resources.ApplyResources(this.pnlDetails, "pnlDetails");
            this.pnlDetails.Name = "pnlDetails";
            // 
            // DetailsTextBox
            // 
            resources.ApplyResources(this.DetailsTextBox, "DetailsTextBox");
            this.DetailsTextBox.Name = "DetailsTextBox";
            // The details are display only; Details writes the text through code.
            this.DetailsTextBox.ReadOnly = true;
            // 
            // DetailedMessageDialog
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ContentSize = new System.Drawing.Size(602, 271);
            this.Name = "DetailedMessageDialog";
            this.panelContent.ResumeLayout(false);
            this.panelContent.PerformLayout();
            this.splitContainerMain.ResumeLayout(false);
            this.DetailsSplitContainer.Panel1.ResumeLayout(false);
            this.DetailsSplitContainer.Panel2.ResumeLayout(false);
            this.DetailsSplitContainer.ResumeLayout(false);
            this.pnlDetailsButton.ResumeLayout(false);
            this.pnlDetailsButton.PerformLayout();
            this.pnlDetails.ResumeLayout(false);
            this.pnlDetails.PerformLayout();
            this.ResumeLayout(false);
        }

        private System.ComponentModel.IContainer components;
        private SplitContainer DetailsSplitContainer;
        private TextBox DetailsTextBox;
        private Panel pnlDetailsButton;
        private LinkLabel DetailsLinkedLabel;
        private Panel pnlDetails;

        #endregion

        /// <summary>
        /// This is the details height used on the first expand, before any user-sized height has
        /// been recorded.
        /// </summary>
        private int m_LastPanel2Height = 200;
    }
}

#region Using Directives

using System;
using System.ComponentModel;
using System.Diagnostics;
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
    ///   Implements a "Internet Link" Dialog, which is a <see cref="MessageDialog"/> that presents
    ///   an additional link below the message content. Clicking this link opens the specifed internet link
    ///   in the associated web browser.
    /// </summary>
    internal class InternetLinkDialog : MessageDialog, IInternetLinkDialog
    {
        /// <summary>
        ///   Creates a new instance of the <see cref="InternetLinkDialog"/> class. 
        /// </summary>
        public InternetLinkDialog ()
        {
            Initialize();
        }

        /// <summary>
        ///   Creates a new instance of the <see cref="InternetLinkDialog"/> class. 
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
        InternetLinkDialog ([NotNull] IGlobalizationService globalizationService,
                            IStatusService statusService,
                            ILogProvider logProvider,
                            IIconResourceService iconResourceService)
            : base(globalizationService, statusService, logProvider, iconResourceService)
        {
            Initialize();
        }

        /// <summary>
        ///   Gets/Sets the uniform resource locator which should be shown in the Message Dialog.
        /// </summary>
        public Uri
        LinkAddress
        {
            get { return this.m_LinkAddress; }
            set
            {
                this.m_LinkAddress = value;
                // Either property can be set first; the label is only rebuilt as a link once a link
                // address is present, showing the address itself when no text is set.
                UpdateLinkLabel();
            }
        }

        /// <summary>
        ///   Gets/Sets the text that should be shown for the <see cref="LinkAddress"/> in the
        ///   Dialog if it differs from the path contained in the <see cref="LinkAddress"/> or when
        ///   the <see cref="LinkAddress"/> is <c>null</c>.
        /// </summary>
        public string
        LinkText
        {
            get { return this.m_LinkText; }
            set
            {
                this.m_LinkText = value;
                UpdateLinkLabel();
            }
        }

        /// <summary>
        ///   Gets/Sets the position where the link should be shown in the Internet Link Dialog.
        /// </summary>
        public Align
        LinkAlignment
        {
            get;
            set;
        }

        #region Non-public API

        private void Initialize ()
        {
            // The alignment is set before layout so that the first SizingUpdated callback has a
            // valid value.
            LinkAlignment = Align.Left;

            // This call is required by the Windows Form Designer.
            this.InitializeComponent();
            this.SuspendLayout();

            // Add controls.
            // messageContent fills messagePanel which fills panelContent.
            this.panelContent.Controls.Add(this.messagePanel);
            this.messagePanel.Controls.Add(this.messageContent);
            this.messageContent.Location = new Point(0, 0);
            this.messagePanel.Dock = DockStyle.Fill;
            // The link position is recomputed whenever the message content resizes, because the
            // left alignment depends on the text's left offset.
            this.messageContent.SizingUpdated += this.AdjustLinkLabelPosition;

            // Restore the visual layouting.
            this.ResumeLayout(true);
        }

        private void UpdateLinkLabel ()
        {
            // Clean the link label options to allow painting a new one.
            this.linkLabel.Text = string.Empty;
            this.linkLabel.Links.Clear();
            // The handler is unsubscribed before it is added again, so repeated updates never
            // attach it twice and one click opens the link once.
            this.linkLabel.LinkClicked -= this.LinkClicked;  // just to be sure

            // If no valid LinkAddress is specified, hide the Label
            // and return.
            if (this.LinkAddress == null)
            {
                // If the address is missing, the label stays empty and no
                // handler is attached, which leaves no clickable link.
                return;
            }

            string text = string.IsNullOrEmpty(this.LinkText) ? this.LinkAddress.ToString() : this.LinkText;
            this.linkLabel.Text = text;
            // The whole text, from position 0 to its length, is a single link region.
            this.linkLabel.Links.Add(0, text.Length);
            this.linkLabel.LinkClicked += this.LinkClicked;
        }

        /// <summary>
        ///   Adjust the position of the link label based on the 
        ///   configured <see cref="LinkAlignment"/> value.
        /// </summary>
        /// <param name="sender">The object which raised the event.</param>
        /// <param name="e">Event arguments.</param>
        private void AdjustLinkLabelPosition (object sender, EventArgs e)
        {
            // Determine the new X position of the linkLabel control based on
            // the configured linkAlignemnt.
            int newPos;
            switch (this.LinkAlignment)
            {
                case Align.Left:
                    newPos = messageContent.TextLeft;
                    break;
                case Align.Center:
                    // The label is centred in the link panel, e.g. a panel 400 wide with a label
                    // 100 wide gives 150.
                    newPos = (linkPanel.Width - linkLabel.Width) / 2;
                    break;
                case Align.Right:
                    newPos = linkPanel.Width - linkLabel.Width;
                    break;
                default:
                    // Any alignment value not listed above makes the resize handler throw.
                    throw new InvalidOperationException("Detected unhandled value of LinkAlignment.");
            }

            // Prevent from drawing the control ouside the message text area
            this.linkLabel.Left = newPos > 0
                ? newPos
                : messageContent.TextLeft;
            
        }

        private void LinkClicked (object sender, LinkLabelLinkClickedEventArgs e)
        {
            if (this.LinkAddress == null)
            {
                throw new InvalidOperationException("Could not open link. No link address available.");
            }

            // The address string is handed to the shell, which opens it with the program
            // registered for that kind of link.
            new Process { StartInfo = { FileName = this.LinkAddress.ToString() } }.Start();
        }

        /// <summary>
        ///   Holds the Uniform Resource Locator of the link to display in the Message Dialog.
        /// </summary>
        private Uri m_LinkAddress;
        /// <summary>
        ///   Holds the text of the link to display in the Message Dialog. 
        /// </summary>
        private string m_LinkText;

        #endregion

        #region Windows Forms Designer generated code

        private void InitializeComponent ()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(InternetLinkDialog));
            this.messagePanel = new System.Windows.Forms.Panel();
            this.linkPanel = new System.Windows.Forms.Panel();
            this.linkLabel = new System.Windows.Forms.LinkLabel();
            this.panelContent.SuspendLayout();
            this.splitContainerMain.SuspendLayout();
            this.messagePanel.SuspendLayout();
            this.linkPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // messageContent
            // 
            resources.ApplyResources(this.messageContent, "messageContent");
            // 
            // panelContent
            // 
            this.panelContent.Controls.Add(this.messagePanel);
            resources.ApplyResources(this.panelContent, "panelContent");
            this.panelContent.Controls.SetChildIndex(this.messageContent, 0);
            this.panelContent.Controls.SetChildIndex(this.messagePanel, 0);
            // 
            // splitContainerMain
            // 
            resources.ApplyResources(this.splitContainerMain, "splitContainerMain");
            // 
            // panelButtons
            // 
            resources.ApplyResources(this.panelButtons, "panelButtons");
            // 
            // messagePanel
            // 
            this.messagePanel.Controls.Add(this.linkPanel);
            resources.ApplyResources(this.messagePanel, "messagePanel");
            this.messagePanel.Name = "messagePanel";
            // 
            // linkPanel
            // 
            this.linkPanel.BackColor = System.Drawing.SystemColors.Control;
            this.linkPanel.Controls.Add(this.linkLabel);
            resources.ApplyResources(this.linkPanel, "linkPanel");
            this.linkPanel.Name = "linkPanel";
            // 
            // linkLabel
            // 
            resources.ApplyResources(this.linkLabel, "linkLabel");
            this.linkLabel.Name = "linkLabel";
            this.linkLabel.TabStop = true;
            // 
            // InternetLinkDialog
            // 
            resources.ApplyResources(this, "$this");
            this.ContentSize = new System.Drawing.Size(481, 136);
            this.Name = "InternetLinkDialog";
            this.panelContent.ResumeLayout(false);
            this.panelContent.PerformLayout();
            this.splitContainerMain.ResumeLayout(false);
            this.messagePanel.ResumeLayout(false);
            this.linkPanel.ResumeLayout(false);
            this.linkPanel.PerformLayout();
            this.ResumeLayout(false);
        }

        private System.Windows.Forms.Panel messagePanel;
        private System.Windows.Forms.Panel linkPanel;
        private System.Windows.Forms.LinkLabel linkLabel;

        #endregion
    }
}

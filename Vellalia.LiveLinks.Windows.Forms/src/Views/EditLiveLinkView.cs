/*
 * Shows one live link on a dialog page and lets the user change its resource source and its
 * automatic or manual update method. Configure must run first: it stores the log, service, link
 * and configuration, wraps the link in a RenderedLink, subscribes to its PropertyChanged and fills
 * the labels. Every UpdateView call validates the rendered link, copies its texts into the labels,
 * shows its error beside the name, and sets the radio buttons with m_UserInteraction lowered. When
 * the owning dialog closes with any result other than Ok and the view is not read-only, the
 * rendered link's changes are reverted.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Ixvivex.Core.Runtime;
using Ixvivex.UI.Dialogs;
using Vellalia.Core.Logging;
using ILog = Vellalia.Core.Logging.ILog;
using Vellalia.LiveLinks.Advanced;

namespace Vellalia.LiveLinks.Windows.Forms.Views
{
    /// <summary>
    /// The <see cref="EditLiveLinkView"/> is a view dealing with the editing of a link location.
    /// </summary>
    public class EditLiveLinkView : UserControl, IDialogAware
    {
        private IManagedLiveLink m_Link;
        private IDialog m_OwningDialog;
        /// <summary>
        /// While false, RbAutomaticCheckedChanged returns at once; UpdateView lowers it while it
        /// sets the radio buttons itself.
        /// </summary>
        private bool m_UserInteraction = true;
        private ILiveLinkService m_Service;
        private RenderedLink m_RenderedLink;
        private LiveLinksOperationConfiguration m_Configuration;

        /// <summary>Creates a new instance of this class.</summary>
        public EditLiveLinkView()
        {
            InitializeComponent();
        }

        /// <summary>Releases all resources used by this <see cref="T:System.Windows.Forms.UserControl"></see>.</summary>
        /// <param name="disposing">True if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                // m_RenderedLink stays null until Configure runs, so a view disposed before it is
                // configured skips this block.
                if (m_RenderedLink != null)
                {
                    m_RenderedLink.Dispose();
                    m_RenderedLink.PropertyChanged -= RenderedLinkOnPropertyChanged;
                }

                components.Dispose();
            }

            base.Dispose(disposing);
        }

        private ILog Log
        {
            get { return m_Log; }
        }
        private ILog m_Log;

        /// <summary>
        /// Gets or sets a flag whether this control contents are readonly or not.
        /// </summary>
        public bool ReadOnly
        {
            get { return m_ReadOnly; }
            set
            {
                m_ReadOnly = value;
                // Only the source button and the radio buttons are disabled; the flag also keeps
                // DialogClosing from reverting changes.
                btnEditSource.Enabled = !value;
                rbAutomatic.Enabled = !value;
                rbManual.Enabled = !value;
            }
        }

        private bool m_ReadOnly;

        private void UpdateView()
        {
            // Validation runs before any label is filled, so the texts and the error shown are
            // read after it.
            m_RenderedLink.Validate(true, true);

            lblSource.Text = m_RenderedLink.ResourceUrl;
            lblName.Text = m_RenderedLink.Name;
            lblScope.Text = m_RenderedLink.Scope;
            lblReference.Text = m_RenderedLink.ValueUrl;
            lblValue.Text = m_RenderedLink.Value;

            // Displays the error
            errorProvider.SetError(lblName, m_RenderedLink.Error);

            // Setting Checked raises CheckedChanged; lowering the flag keeps the handler from
            // writing the displayed value back into m_Link, and the finally block raises it again
            // even if a setter throws.
            m_UserInteraction = false;

            try
            {
                // Refreshes UI
                if (m_Link.UpdateMethod == LiveLinkUpdateMethod.Automatic)
                {
                    rbAutomatic.Checked = true;
                }
                else
                {
                    rbManual.Checked = true;
                }
            }
            finally
            {
                m_UserInteraction = true;
            }
        }

        /// <summary>
        /// Only rbAutomatic is wired to this handler; both buttons share this control as their
        /// container, so checking rbManual unchecks rbAutomatic and also lands here.
        /// </summary>
        private void RbAutomaticCheckedChanged(object sender, EventArgs e)
        {
            if (!m_UserInteraction)
            {
                return;
            }

            // Each branch writes only when the link holds the other method, so an event that
            // matches the current state changes nothing.
            if (rbAutomatic.Checked && m_Link.UpdateMethod == LiveLinkUpdateMethod.Manual)
            {
                m_Link.UpdateMethod = LiveLinkUpdateMethod.Automatic;
            }

            if (!rbAutomatic.Checked && m_Link.UpdateMethod == LiveLinkUpdateMethod.Automatic)
            {
                m_Link.UpdateMethod = LiveLinkUpdateMethod.Manual;
            }
        }

        private void LblLocationPaint(object sender, PaintEventArgs e)
        {
            // The label's own drawing is replaced so a long source text is shortened with an
            // ellipsis in its middle (PathEllipsis) rather than cut at its end.
            e.Graphics.Clear(lblSource.BackColor);

            TextRenderer.DrawText(
                e.Graphics, lblSource.Text, lblSource.Font,
                new Rectangle(0, 0, lblSource.Width, lblSource.Height),
                lblSource.ForeColor, lblSource.BackColor,
                TextFormatFlags.PathEllipsis);
        }

        private void BtnEditLocationClick(object sender, EventArgs e)
        {
            if (m_Link == null)
            {
                return;
            }

            LiveLinkSource newSource;

            bool success = m_Service.EditResource(
                Messages.ChangeResourceOperation(),
                m_Configuration, 
                m_Link.Source,
                out newSource);
          
            // On false the link's source and the labels are left as they were.
            if (success)
            {
                m_Link.Source = newSource;
                UpdateView();
            }
        }

        /// <summary>
        /// Configures this dialog.
        /// </summary>
        /// <param name="log">A log used for logging.</param>
        /// <param name="service">The live link service.</param>
        /// <param name="link">A ILiveLink.</param>
        /// <param name="configuration">The context of operation.</param>
        public void Configure(
            ILog log,
            ILiveLinkService service,
            ILiveLink link,
            LiveLinksOperationConfiguration configuration)
        {
            m_Configuration = configuration;
            m_Log = log;
            m_Service = service;
            // The cast throws InvalidCastException if the given link does not implement
            // IManagedLiveLink.
            m_Link = (IManagedLiveLink)link;
            m_RenderedLink = new RenderedLink(m_Log, m_Service, m_Link, m_Configuration);
            m_RenderedLink.PropertyChanged += RenderedLinkOnPropertyChanged;

            UpdateView();
        }
      
        /// <summary>
        /// Any property change on the rendered link redraws the whole view through UpdateView.
        /// </summary>
        private void RenderedLinkOnPropertyChanged(object sender, PropertyChangedEventArgs propertyChangedEventArgs)
        {
            UpdateView();
        }
        
        void IDialogAware.Configure(IDialog owningDialog)
        {
            // A second configuration throws, so the Closing handler is attached once per
            // configured dialog.
            if (m_OwningDialog != null)
            {
                throw new NotSupportedException("Invalid attempt to configure dialog twice.");
            }

            // The owning dialog must implement IConfigurableDialog, or this cast throws.
            m_OwningDialog = owningDialog;
            ((IConfigurableDialog)m_OwningDialog).Closing += DialogClosing;
        }

        private void DialogClosing(object sender, DialogClosingEventArgs e)
        {
            // With ReadOnly set, or when the dialog is confirmed with Ok, edits are kept.
            if (!ReadOnly && e.DecisionRequestResult != DecisionRequestResult.Ok)
            {
                // Throws away the changes. 
                m_RenderedLink.RevertChanges();
            }
        }

        object IDialogAware.Control
        {
            get { return this; }
        }

        IDialog IDialogAware.OwningDialog
        {
            get { return m_OwningDialog; }
        }

        
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Label lblScope;
        private System.Windows.Forms.RadioButton rbManual;
        private System.Windows.Forms.RadioButton rbAutomatic;
        private System.Windows.Forms.Label lblUpdateCaption;
        private System.Windows.Forms.Label lblReferenceCaption;
        private System.Windows.Forms.Label lblSourceCaption;
        private System.Windows.Forms.Button btnEditSource;
        private System.Windows.Forms.Label lblValueCaption;
        private System.Windows.Forms.Label lblName;
        private System.Windows.Forms.ErrorProvider errorProvider;
        private System.Windows.Forms.Label lblScopeCaption;
        private System.Windows.Forms.Label lblNameCaption;
        private System.Windows.Forms.Label lblReference;
        private System.Windows.Forms.Label lblValue;
        private System.Windows.Forms.Label lblSource;
        
        /// <summary>
        /// Besides layout from resources, this wires lblSource's Paint, rbAutomatic's
        /// CheckedChanged and btnEditSource's Click to the handlers above.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(EditLiveLinkView));
            this.lblScope = new System.Windows.Forms.Label();
            this.lblSource = new System.Windows.Forms.Label();
            this.rbManual = new System.Windows.Forms.RadioButton();
            this.rbAutomatic = new System.Windows.Forms.RadioButton();
            this.lblUpdateCaption = new System.Windows.Forms.Label();
            this.lblReferenceCaption = new System.Windows.Forms.Label();
            this.lblSourceCaption = new System.Windows.Forms.Label();
            this.btnEditSource = new System.Windows.Forms.Button();
            this.lblValueCaption = new System.Windows.Forms.Label();
            this.lblName = new System.Windows.Forms.Label();
            this.errorProvider = new System.Windows.Forms.ErrorProvider(this.components);
            this.lblNameCaption = new System.Windows.Forms.Label();
            this.lblScopeCaption = new System.Windows.Forms.Label();
            this.lblValue = new System.Windows.Forms.Label();
            this.lblReference = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider)).BeginInit();
            this.SuspendLayout();
            // 
            // lblScope
            // 
            resources.ApplyResources(this.lblScope, "lblScope");
            this.lblScope.AutoEllipsis = true;
            this.lblScope.Name = "lblScope";
            // 
            // lblSource
            // 
            resources.ApplyResources(this.lblSource, "lblSource");
            this.lblSource.Name = "lblSource";
            this.lblSource.Paint += new System.Windows.Forms.PaintEventHandler(this.LblLocationPaint);
            // 
            // rbManual
            // 
            resources.ApplyResources(this.rbManual, "rbManual");
            this.rbManual.Name = "rbManual";
            this.rbManual.TabStop = true;
            this.rbManual.UseVisualStyleBackColor = true;
            // 
            // rbAutomatic
            // 
            resources.ApplyResources(this.rbAutomatic, "rbAutomatic");
            this.rbAutomatic.Name = "rbAutomatic";
            this.rbAutomatic.TabStop = true;
            this.rbAutomatic.UseVisualStyleBackColor = true;
            this.rbAutomatic.CheckedChanged += new System.EventHandler(this.RbAutomaticCheckedChanged);
            // 
            // lblUpdateCaption
            // 
            resources.ApplyResources(this.lblUpdateCaption, "lblUpdateCaption");
            this.lblUpdateCaption.Name = "lblUpdateCaption";
            // 
            // lblReferenceCaption
            // 
            resources.ApplyResources(this.lblReferenceCaption, "lblReferenceCaption");
            this.lblReferenceCaption.Name = "lblReferenceCaption";
            // 
            // lblSourceCaption
            // 
            resources.ApplyResources(this.lblSourceCaption, "lblSourceCaption");
            this.lblSourceCaption.Name = "lblSourceCaption";
            // 
            // btnEditSource
            // 
            resources.ApplyResources(this.btnEditSource, "btnEditSource");
            this.btnEditSource.Name = "btnEditSource";
            this.btnEditSource.UseVisualStyleBackColor = true;
            this.btnEditSource.Click += new System.EventHandler(this.BtnEditLocationClick);
            // 
            // lblValueCaption
            // 
            resources.ApplyResources(this.lblValueCaption, "lblValueCaption");
            this.lblValueCaption.Name = "lblValueCaption";
            // 
            // lblName
            // 
            resources.ApplyResources(this.lblName, "lblName");
            this.lblName.AutoEllipsis = true;
            this.lblName.Name = "lblName";
            // 
            // errorProvider
            // 
            this.errorProvider.BlinkStyle = System.Windows.Forms.ErrorBlinkStyle.NeverBlink;
            this.errorProvider.ContainerControl = this;
            // 
            // lblNameCaption
            // 
            resources.ApplyResources(this.lblNameCaption, "lblNameCaption");
            this.lblNameCaption.Name = "lblNameCaption";
            // 
            // lblScopeCaption
            // 
            resources.ApplyResources(this.lblScopeCaption, "lblScopeCaption");
            this.lblScopeCaption.Name = "lblScopeCaption";
            // 
            // lblValue
            // 
            resources.ApplyResources(this.lblValue, "lblValue");
            this.lblValue.AutoEllipsis = true;
            this.lblValue.Name = "lblValue";
            // 
            // lblReference
            // 
            resources.ApplyResources(this.lblReference, "lblReference");
            this.lblReference.AutoEllipsis = true;
            this.lblReference.Name = "lblReference";
            // 
            // EditLiveLinkView
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.rbManual);
            this.Controls.Add(this.lblValue);
            this.Controls.Add(this.rbAutomatic);
            this.Controls.Add(this.lblReference);
            this.Controls.Add(this.lblSourceCaption);
            this.Controls.Add(this.lblValueCaption);
            this.Controls.Add(this.lblScopeCaption);
            this.Controls.Add(this.lblNameCaption);
            this.Controls.Add(this.lblName);
            this.Controls.Add(this.lblUpdateCaption);
            this.Controls.Add(this.lblScope);
            this.Controls.Add(this.lblSource);
            this.Controls.Add(this.btnEditSource);
            this.Controls.Add(this.lblReferenceCaption);
            this.MinimumSize = new System.Drawing.Size(613, 144);
            this.Name = "EditLiveLinkView";
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
    }
}

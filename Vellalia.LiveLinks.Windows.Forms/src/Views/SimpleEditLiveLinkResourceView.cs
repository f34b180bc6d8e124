/*
 * Shows a fixed tool window where the user edits a source URL or asks to pick a local file
 * instead. Each edit to the text box runs txtBoxLink_TextChanged, which clears and re-sets the
 * error icon; OK then closes the form only when no error is shown and, if a file handler was
 * given, the UNC form of the text names an existing file. The local-file button closes with OK and
 * raises LocalFileInstead, while Cancel closes through the button's own DialogResult.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Vellalia.LiveLinks.Utilities;
using Vellalia.LiveLinks.Windows.Forms.Properties;

namespace Vellalia.LiveLinks.Windows.Forms.Views
{
   /// <summary>
   /// Dialog for editing a source URL. The caller reads DialogResult, then LocalFileInstead, and
   /// only then Source.
   /// </summary>
   public class SimpleEditLiveLinkResourceView: Form
   {
      /// <summary>
      /// Stays null when the parameterless constructor is used, which turns off the file existence
      /// check in btnOk_Click.
      /// </summary>
      private readonly IFileHandler m_FileHandler;

      public SimpleEditLiveLinkResourceView()
      {
         InitializeComponent();
      }

      public SimpleEditLiveLinkResourceView(IFileHandler fileHandler): this()
      {
         // Copy over handler
         m_FileHandler = fileHandler;
      }

      public string Source
      {
         get { return txtBoxLink.Text; }
         // Null or whitespace becomes empty. The text is then checked as on TextChanged, which marks
         // empty text as an invalid link.
         set { txtBoxLink.Text = string.IsNullOrWhiteSpace(value)?string.Empty: value; txtBoxLink_TextChanged(txtBoxLink, EventArgs.Empty); }
      }
      /// <summary>
      /// Set only by btnLocalFile_Click and never cleared afterwards.
      /// </summary>
      public bool LocalFileInstead { get; private set; }

      protected override void Dispose(bool disposing)
      {
         if (disposing && components != null)
         {
            components.Dispose();
         }
         base.Dispose(disposing);
      }

      private void InitializeComponent()
      {
         this.components = new System.ComponentModel.Container();
         this.label1 = new System.Windows.Forms.Label();
         this.txtBoxLink = new System.Windows.Forms.TextBox();
         this.btnOk = new System.Windows.Forms.Button();
         this.btnCancel = new System.Windows.Forms.Button();
         this.btnLocalFile = new System.Windows.Forms.Button();
         this.panelBottom = new System.Windows.Forms.Panel();
         this.panelTop = new System.Windows.Forms.Panel();
         this.panelSelectLocalFile = new System.Windows.Forms.Panel();
         this.errorProvider1 = new System.Windows.Forms.ErrorProvider(this.components);
         this.panelUrl = new System.Windows.Forms.Panel();
         this.labelTextUrl = new System.Windows.Forms.Label();
         this.panelBottom.SuspendLayout();
         this.panelTop.SuspendLayout();
         this.panelSelectLocalFile.SuspendLayout();
         ((System.ComponentModel.ISupportInitialize)(this.errorProvider1)).BeginInit();
         this.panelUrl.SuspendLayout();
         this.SuspendLayout();
         // 
         // label1
         // 
         this.label1.Dock = System.Windows.Forms.DockStyle.Top;
         this.label1.Location = new System.Drawing.Point(8, 8);
         this.label1.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
         this.label1.Name = "label1";
         this.label1.Size = new System.Drawing.Size(366, 36);
         this.label1.TabIndex = 0;
         this.label1.Text = "This source points to a resource on the internet. You can edit the URL directly here or select a local file by clicking the button below.";
         // 
         // txtBoxLink
         // 
         this.txtBoxLink.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
         this.txtBoxLink.Location = new System.Drawing.Point(56, 2);
         this.txtBoxLink.Margin = new System.Windows.Forms.Padding(2);
         this.txtBoxLink.Name = "txtBoxLink";
         this.txtBoxLink.Size = new System.Drawing.Size(318, 20);
         this.txtBoxLink.TabIndex = 2;
         this.txtBoxLink.TextChanged += new System.EventHandler(this.txtBoxLink_TextChanged);
         // 
         // btnOk
         // 
         this.btnOk.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
         this.btnOk.Location = new System.Drawing.Point(216, 8);
         this.btnOk.Margin = new System.Windows.Forms.Padding(2);
         this.btnOk.Name = "btnOk";
         this.btnOk.Size = new System.Drawing.Size(76, 23);
         this.btnOk.TabIndex = 1;
         this.btnOk.Text = "Ok";
         this.btnOk.UseVisualStyleBackColor = true;
         this.btnOk.Click += new System.EventHandler(this.btnOk_Click);
         // 
         // btnCancel
         // 
         this.btnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
         this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
         this.btnCancel.Location = new System.Drawing.Point(298, 8);
         this.btnCancel.Margin = new System.Windows.Forms.Padding(2);
         this.btnCancel.Name = "btnCancel";
         this.btnCancel.Size = new System.Drawing.Size(76, 23);
         this.btnCancel.TabIndex = 2;
         this.btnCancel.Text = "Cancel";
         this.btnCancel.UseVisualStyleBackColor = true;
         // 
         // btnLocalFile
         // 
         this.btnLocalFile.Location = new System.Drawing.Point(11, 5);
         this.btnLocalFile.Margin = new System.Windows.Forms.Padding(2);
         this.btnLocalFile.Name = "btnLocalFile";
         this.btnLocalFile.Size = new System.Drawing.Size(157, 23);
         this.btnLocalFile.TabIndex = 1;
         this.btnLocalFile.Text = "Select a local file instead...";
         this.btnLocalFile.UseVisualStyleBackColor = true;
         this.btnLocalFile.Click += new System.EventHandler(this.btnLocalFile_Click);
         // 
         // panelBottom
         // 
         this.panelBottom.Controls.Add(this.btnCancel);
         this.panelBottom.Controls.Add(this.btnOk);
         this.panelBottom.Dock = System.Windows.Forms.DockStyle.Bottom;
         this.panelBottom.Location = new System.Drawing.Point(0, 101);
         this.panelBottom.Margin = new System.Windows.Forms.Padding(2);
         this.panelBottom.Name = "panelBottom";
         this.panelBottom.Size = new System.Drawing.Size(382, 40);
         this.panelBottom.TabIndex = 3;
         // 
         // panelTop
         // 
         this.panelTop.Controls.Add(this.label1);
         this.panelTop.Dock = System.Windows.Forms.DockStyle.Fill;
         this.panelTop.Location = new System.Drawing.Point(0, 0);
         this.panelTop.Margin = new System.Windows.Forms.Padding(2);
         this.panelTop.Name = "panelTop";
         this.panelTop.Padding = new System.Windows.Forms.Padding(8);
         this.panelTop.Size = new System.Drawing.Size(382, 44);
         this.panelTop.TabIndex = 0;
         // 
         // panelSelectLocalFile
         // 
         this.panelSelectLocalFile.Controls.Add(this.btnLocalFile);
         this.panelSelectLocalFile.Dock = System.Windows.Forms.DockStyle.Bottom;
         this.panelSelectLocalFile.Location = new System.Drawing.Point(0, 71);
         this.panelSelectLocalFile.Margin = new System.Windows.Forms.Padding(2);
         this.panelSelectLocalFile.Name = "panelSelectLocalFile";
         this.panelSelectLocalFile.Size = new System.Drawing.Size(382, 30);
         this.panelSelectLocalFile.TabIndex = 2;
         // 
         // errorProvider1
         // 
         this.errorProvider1.ContainerControl = this;
         // 
         // panelUrl
         // 
         this.panelUrl.Controls.Add(this.labelTextUrl);
         this.panelUrl.Controls.Add(this.txtBoxLink);
         this.panelUrl.Dock = System.Windows.Forms.DockStyle.Bottom;
         this.panelUrl.Location = new System.Drawing.Point(0, 44);
         this.panelUrl.Margin = new System.Windows.Forms.Padding(2);
         this.panelUrl.Name = "panelUrl";
         this.panelUrl.Size = new System.Drawing.Size(382, 27);
         this.panelUrl.TabIndex = 1;
         // 
         // labelTextUrl
         // 
         this.labelTextUrl.AutoSize = true;
         this.labelTextUrl.Location = new System.Drawing.Point(8, 5);
         this.labelTextUrl.Name = "labelTextUrl";
         this.labelTextUrl.Size = new System.Drawing.Size(32, 13);
         this.labelTextUrl.TabIndex = 1;
         this.labelTextUrl.Text = "&URL:";
         // 
         // SimpleEditLiveLinkResourceView
         // 
         this.AcceptButton = this.btnOk;
         this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
         this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
         this.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
         this.CancelButton = this.btnCancel;
         this.ClientSize = new System.Drawing.Size(382, 141);
         this.Controls.Add(this.panelTop);
         this.Controls.Add(this.panelUrl);
         this.Controls.Add(this.panelSelectLocalFile);
         this.Controls.Add(this.panelBottom);
         this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
         this.Margin = new System.Windows.Forms.Padding(2);
         this.MinimumSize = new System.Drawing.Size(398, 170);
         this.Name = "SimpleEditLiveLinkResourceView";
         this.ShowIcon = false;
         this.ShowInTaskbar = false;
         this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
         this.Text = "Edit Live Link Source";
         this.panelBottom.ResumeLayout(false);
         this.panelTop.ResumeLayout(false);
         this.panelSelectLocalFile.ResumeLayout(false);
         ((System.ComponentModel.ISupportInitialize)(this.errorProvider1)).EndInit();
         this.panelUrl.ResumeLayout(false);
         this.panelUrl.PerformLayout();
         this.ResumeLayout(false);

      }

      /// <summary>
      /// Owns errorProvider1, which was created with this container, so Dispose releases the
      /// provider through it.
      /// </summary>
      private System.ComponentModel.IContainer components;
      private System.Windows.Forms.Label label1;
      private System.Windows.Forms.TextBox txtBoxLink;
      private System.Windows.Forms.Button btnOk;
      private System.Windows.Forms.Button btnCancel;
      private System.Windows.Forms.Button btnLocalFile;
      private System.Windows.Forms.Panel panelBottom;
      private System.Windows.Forms.Panel panelTop;
      private System.Windows.Forms.Panel panelSelectLocalFile;
      private System.Windows.Forms.ErrorProvider errorProvider1;
      private System.Windows.Forms.Panel panelUrl;
      private System.Windows.Forms.Label labelTextUrl;

      private void btnLocalFile_Click(object sender, EventArgs e)
      {
         // Closes with OK without checking the URL, so Source may still hold invalid text when
         // LocalFileInstead is true.
         LocalFileInstead = true;
         // Setting DialogResult on a form shown modally closes it, so no further check runs after
         // this line.
         DialogResult = DialogResult.OK;
         
      }

      private void btnOk_Click(object sender, EventArgs e)
      {
         // An existing error blocks confirmation
         if (!string.IsNullOrWhiteSpace(errorProvider1.GetError(txtBoxLink)))
            return;

         // The file check runs only when a file handler was passed to the constructor. The error
         // stays until the text changes, because only TextChanged clears it.
         if (m_FileHandler != null && !m_FileHandler.FileExists(FileHelper.GetUNCPath(txtBoxLink.Text)))
         {
            errorProvider1.SetError(txtBoxLink, Resources.ErrorProviderTextFileDoesNotExist);
            return;
         }

         DialogResult = DialogResult.OK;

      }

      private void txtBoxLink_TextChanged(object sender, EventArgs e)
      {
         // Every edit clears the old error and checks again. Only an absolute URI passes:
         // C:\data.csv parses as a file URI, while data.csv is relative and is flagged.
         errorProvider1.Clear();

         // Whitespace-only text such as "  " counts as empty here and is flagged before any URI
         // parsing.
         if (string.IsNullOrWhiteSpace(txtBoxLink.Text))
         {
            errorProvider1.SetError(txtBoxLink, Resources.ErroProviderTextInvalidLink);
            return;
         }

         Uri uri;
         if (!Uri.TryCreate(txtBoxLink.Text, UriKind.Absolute, out uri))
         {
            errorProvider1.SetError(txtBoxLink, Resources.ErroProviderTextInvalidLink);
         }

      }

   }
}

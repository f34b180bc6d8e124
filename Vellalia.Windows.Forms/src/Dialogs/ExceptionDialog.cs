/*
 * Shows an exception's full text in a read-only box. It lets the user continue, exit the
 * application, save the text to a file or open a support mail link. Setting Exception formats the
 * outer exception and then each inner one, outermost first, each with its type, message and stack
 * trace. Saving writes exactly the text box contents, and the link opens the mailto URI stored on
 * it.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Text;
using System.Windows.Forms;
using Vellalia.Windows.Forms.Properties;

namespace Vellalia.Windows.Forms.Dialogs
  {
  public class ExceptionDialog : Form
    {
    private const string cstSupportMail = "support@vendor.example";
    private Exception m_Exception;
    private IContainer components;
    private Label lblHeader;
    private Panel panel3;
    private Panel panel1;
    private Label label1;
    private Button btnSaveReport;
    private Button btnClose;
    private Button btnContinue;
    private Label label3;
    private TextBox txtError;
    private LinkLabel linkSupportMailAddress;

    public ExceptionDialog()
      {
      this.InitializeComponent();

      // The header text from resources is completed with the application's product name.
      this.lblHeader.Text += Application.ProductName;

      var mailto = "mailto:" + cstSupportMail;
      // The link range starts at character 0 and spans the mailto URI's length. The URI is stored
      // as the link's data, which the click handler passes to Process.Start.
      this.linkSupportMailAddress.Links.Add(0, mailto.Length, mailto);
      }

    public ExceptionDialog(Exception exc)
      : this()
      {
      Exception = exc;
      }

    public Exception Exception
      {
      get { return this.m_Exception; }
      set
        {
        // Only a different exception rebuilds the text; null clears it.
        if (value != this.m_Exception)
          {
          this.m_Exception = value;
          if (this.m_Exception != null)
            {
            this.txtError.Text = GetFormattedExceptionMessage(this.Exception);
            }
          else
            this.txtError.Clear();
          }
        }
      }

    private string GetFormattedExceptionMessage(Exception exception)
      {
      StringBuilder sb = new StringBuilder();

      sb.AppendFormat("---- Exception {0} ----", exception.GetType());
      sb.AppendLine();
      sb.AppendLine(exception.Message);
      sb.AppendLine();
      sb.AppendLine("---- Stack trace ----");
      sb.AppendLine(exception.StackTrace);

      // Walks the InnerException chain to its end, so a wrapper around two nested exceptions gives
      // three sections.
      while (exception.InnerException != null)
        {
        exception = exception.InnerException;
        sb.AppendFormat("---- Inner Exception {0} ----", exception.GetType());
        sb.AppendLine();
        sb.AppendLine(exception.Message);
        sb.AppendLine();
        sb.AppendLine("---- Stack trace ----");
        sb.AppendLine(exception.StackTrace);
        }

      return sb.ToString();
      }

    private void btnClose_Click(object sender, EventArgs e)
      {
      //Exit the application...
      try
        {
        Application.Exit();
        }
      catch (Exception ex)
        {
        // If shutting down throws, the process is ended at once with the error message instead of
        // leaving the dialog open.
        Environment.FailFast(ex.Message);
        }
      }

    private void btnContinue_Click(object sender, EventArgs e)
      {
      //Close dialog...
      Close();
      }

    private void btnSaveReport_Click(object sender, EventArgs e)
      {
      //Create save file dialog...
      var dialog = new SaveFileDialog();
      dialog.Filter = Resources.SaveBugReportFilter;
      dialog.DefaultExt = "txt";
      dialog.AddExtension = true;
      // The name holds the product name and the current local time as yyyyMMdd_HH-mm-ss, so saved
      // reports sort by time.
      dialog.FileName = string.Format("BugReport_{0}_{1:yyyy}{1:MM}{1:dd}_{1:HH}-{1:mm}-{1:ss}.txt", Application.ProductName, DateTime.Now);
      if (dialog.ShowDialog() == DialogResult.OK)
        {
        //Save...
        using (StreamWriter sw = new StreamWriter(dialog.FileName))
          {
          sw.Write(this.txtError.Text);
          }
        }
      }

    private void linkSupportMailAddress_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
      {
      Process.Start(e.Link.LinkData.ToString());
      }

    protected override void Dispose(bool disposing)
      {
      if (disposing && this.components != null)
        this.components.Dispose();
      base.Dispose(disposing);
      }

    private void InitializeComponent()
      {
      var resources = new ComponentResourceManager(typeof(ExceptionDialog));
      this.lblHeader = new Label();
      this.panel3 = new Panel();
      this.panel1 = new Panel();
      this.linkSupportMailAddress = new LinkLabel();
      this.txtError = new TextBox();
      this.label3 = new Label();
      this.btnSaveReport = new Button();
      this.btnClose = new Button();
      this.btnContinue = new Button();
      this.label1 = new Label();
      this.panel3.SuspendLayout();
      this.panel1.SuspendLayout();
      this.SuspendLayout();
      //
      // lblHeader
      //
      resources.ApplyResources(this.lblHeader, "lblHeader");
      this.lblHeader.Name = "lblHeader";
      //
      // panel3
      //
      this.panel3.BackColor = Color.White;
      this.panel3.Controls.Add(this.lblHeader);
      resources.ApplyResources(this.panel3, "panel3");
      this.panel3.Name = "panel3";
      //
      // panel1
      //
      this.panel1.Controls.Add(this.linkSupportMailAddress);
      this.panel1.Controls.Add(this.txtError);
      this.panel1.Controls.Add(this.label3);
      this.panel1.Controls.Add(this.btnSaveReport);
      this.panel1.Controls.Add(this.btnClose);
      this.panel1.Controls.Add(this.btnContinue);
      this.panel1.Controls.Add(this.label1);
      resources.ApplyResources(this.panel1, "panel1");
      this.panel1.Name = "panel1";
      //
      // linkSupportMailAddress
      //
      resources.ApplyResources(this.linkSupportMailAddress, "linkSupportMailAddress");
      this.linkSupportMailAddress.Name = "linkSupportMailAddress";
      this.linkSupportMailAddress.TabStop = true;
      this.linkSupportMailAddress.LinkClicked += new LinkLabelLinkClickedEventHandler(this.linkSupportMailAddress_LinkClicked);
      //
      // txtError
      //
      resources.ApplyResources(this.txtError, "txtError");
      this.txtError.BackColor = Color.White;
      this.txtError.Name = "txtError";
      this.txtError.ReadOnly = true;
      //
      // label3
      //
      resources.ApplyResources(this.label3, "label3");
      this.label3.Name = "label3";
      //
      // btnSaveReport
      //
      resources.ApplyResources(this.btnSaveReport, "btnSaveReport");
      this.btnSaveReport.Name = "btnSaveReport";
      this.btnSaveReport.UseVisualStyleBackColor = true;
      this.btnSaveReport.Click += new EventHandler(this.btnSaveReport_Click);
      //
      // btnClose
      //
      resources.ApplyResources(this.btnClose, "btnClose");
      this.btnClose.Name = "btnClose";
      this.btnClose.UseVisualStyleBackColor = true;
      this.btnClose.Click += new EventHandler(this.btnClose_Click);
      //
      // btnContinue
      //
      resources.ApplyResources(this.btnContinue, "btnContinue");
      this.btnContinue.Name = "btnContinue";
      this.btnContinue.UseVisualStyleBackColor = true;
      this.btnContinue.Click += new EventHandler(this.btnContinue_Click);
      //
      // label1
      //
      resources.ApplyResources(this.label1, "label1");
      this.label1.Name = "label1";
      //
      // ExceptionDialog
      //
      resources.ApplyResources(this, "$this");
      this.AutoScaleDimensions = new SizeF(6F, 13F);
      this.AutoScaleMode = AutoScaleMode.Font;
      this.Controls.Add(this.panel1);
      this.Controls.Add(this.panel3);
      this.FormBorderStyle = FormBorderStyle.FixedDialog;
      this.MaximizeBox = false;
      this.MinimizeBox = false;
      this.Name = "ExceptionDialog";
      this.ShowIcon = false;
      this.ShowInTaskbar = false;
      this.panel3.ResumeLayout(false);
      this.panel3.PerformLayout();
      this.panel1.ResumeLayout(false);
      this.panel1.PerformLayout();
      this.ResumeLayout(false);
      }
    }
  }

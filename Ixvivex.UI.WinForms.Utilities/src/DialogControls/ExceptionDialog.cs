/*
 * Shows an exception to the user and offers ways to respond: close or keep running the
 * application, restart it, save a bug report, capture a screenshot, or email support. The base
 * constructor fills the header label and support link, then assigns the exception, whose setter
 * renders the whole inner-exception chain into the read-only text box. The save-report handler
 * reuses that text. The restart callback and logger array come from the longer constructors and
 * are read only by the restart and save-report handlers. CloseApplication starts as true, so the
 * Close button ends the process unless the caller turns it off after construction.
 */
#define CODE_ANALYSIS

using System;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Reflection;
using Ixvivex.UI.WinForms.Utilities.Properties;
using log4net;
using System.Text;
using Ixvivex.Core.Utilities;
using Ixvivex.UI.WinForms.Utilities;
using System.Diagnostics;
using System.Drawing.Imaging;
using System.Threading;

namespace Ixvivex.UI.WinForms.Utilities.DialogControls
{
    public class ExceptionDialog : Form
    {
        #region Construction and destruction

        /// <summary>
        /// The other two constructors chain into this one. Every property set here writes to a
        /// control, so each assignment must come after InitializeComponent.
        /// </summary>
        public ExceptionDialog(string applicationName, string supportAddress, Exception exc)
        {
            InitializeComponent();
            CloseApplication = true;

            m_ApplicationName = applicationName;
            // The label's designer text is a format string, and applicationName fills its {0}.
            lblHasProblem.Text = String.Format(lblHasProblem.Text, applicationName);
            // Computed once, so the report and screenshot dialogs both suggest the same base name
            // (application name plus a yyMMdd-HHmmss timestamp); each dialog then adds its own
            // extension.
            m_BugReportSuggestedFileName = string.Format(Resources.BugReportDefaultName, m_ApplicationName,
                DateTime.Now.ToString("yyMMdd-HHmmss"));

            // Only the appended address becomes clickable, and it carries the address as LinkData.
            // For example, if the existing text has 9 characters, the link starts at index 9 and
            // spans the address length.
            var iBegin = linkSupportMailAddress.Text.Length;
            linkSupportMailAddress.Text = linkSupportMailAddress.Text + supportAddress;
            linkSupportMailAddress.Links.Add(iBegin, supportAddress.Length, supportAddress);

            // No constructor enables restart, so the caller must set AllowRestart for the button
            // to appear.
            AllowRestart = false;
            ShowAdditionalInformation = true;
            // m_Exception starts as null, so a non-null exc always triggers formatting. A null exc
            // leaves txtError with its designer text.
            Exception = exc;
        }

        public ExceptionDialog(string applicationName, string supportAddress, Exception exc, OnRestart restartDelegate)
            : this(applicationName, supportAddress, exc, restartDelegate, null)
        {
        }

        /// <summary>
        /// The base constructor runs first. With loggers left null, the save-report handler uses
        /// the LogHelper overload that takes no logger list.
        /// </summary>
        public ExceptionDialog(string applicationName, string supportAddress, Exception exc, OnRestart restartDelegate, ILog[] loggers)
            : this(applicationName, supportAddress, exc)
        {
            m_OnRestartDelegate = restartDelegate;
            m_Loggers = loggers;
        }

        #endregion

        #region Private members

        private readonly String m_ApplicationName;
        private readonly String m_BugReportSuggestedFileName;
        private readonly OnRestart m_OnRestartDelegate;
        private readonly ILog[] m_Loggers;
        private ILog m_Log;
        private Exception m_Exception;
        private bool m_CloseApplication;
        private bool m_AllowRestart;
        private bool m_ShowAdditionalInformation;

        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Label lblHasProblem;
        private System.Windows.Forms.Panel panel3;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Button btnSaveReport;
        private System.Windows.Forms.Button btnClose;
        private System.Windows.Forms.Button btnContinue;
        private System.Windows.Forms.Label labelError;
        private System.Windows.Forms.TextBox txtError;
        private System.Windows.Forms.LinkLabel linkSupportMailAddress;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.Button btnRestart;
        private System.Windows.Forms.Button btnTakeScreenshot;

        protected ILog Log
        {
            // The logger is created on first use, named after the runtime type (so subclasses get
            // their own name), and cached.
            get { return m_Log ?? (m_Log = LogManager.GetLogger(GetType().Name)); }
        }

        private Exception Exception
        {
            get { return m_Exception; }
            set
            {
                // The text box is rebuilt only when a different exception reference is assigned.
                if (value != m_Exception)
                {
                    m_Exception = value;
                    if (m_Exception != null)
                    {
                        txtError.Text = GetFormattedExceptionMessage(Exception);
                    }
                    else
                    {
                        txtError.Clear();
                    }
                }
            }
        }

        /// <summary>
        /// The chain is walked outermost first, with one block appended per exception. For example,
        /// an exception wrapping one inner exception yields two blocks, each ending with "---".
        /// Only a direct call with null reaches the fixed message, because the setter never passes
        /// null.
        /// </summary>
        private static string GetFormattedExceptionMessage(Exception exception)
        {
            StringBuilder excBuilder = new StringBuilder();

            if (exception == null)
            {
                excBuilder.Append("Can not show exception information. No exception provided.");
                return excBuilder.ToString();
            }
            
            while (exception != null)
            {
                AddExceptionDetails(exception, excBuilder);
                exception = exception.InnerException;
            }

            return excBuilder.ToString();
        }

        private static void AddExceptionDetails(Exception exception, StringBuilder excBuilder)
        {
            // Each block is stamped with the time of formatting, not the time of throwing, in
            // invariant culture.
            string timestamp = DateTime.Now.ToString(System.Globalization.CultureInfo.InvariantCulture);
            excBuilder.AppendFormat("{2} - Exception details for exception of type {0}:{1}", exception.GetType(), Environment.NewLine, timestamp);
            excBuilder.AppendFormat("Exception message: {0}{1}", exception.Message, Environment.NewLine);

            // Source and stack trace are skipped when they are empty. For example, an exception
            // that was created but never thrown has no stack trace.
            if (!string.IsNullOrEmpty(exception.Source))
            {
                excBuilder.AppendFormat("Exception source: {0}{1}", exception.Source, Environment.NewLine);
            }

            if (!string.IsNullOrEmpty(exception.StackTrace))
            {
                excBuilder.AppendLine();
                excBuilder.AppendLine("Stack trace:");
                excBuilder.AppendLine(exception.StackTrace);
            }
            excBuilder.AppendLine();
            excBuilder.AppendLine("---");
            excBuilder.AppendLine();
        }

        #endregion

        #region Event handlers

        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        private void btnClose_Click(object sender, EventArgs e)
        {
            // With CloseApplication false, only this form closes. Otherwise the process exits with
            // code -1. If Exit itself throws, FailFast ends the process immediately without
            // running finalizers.
            if (!CloseApplication)
            {
                Close();
                return;
            }
            try
            {
                Environment.Exit(-1);
            }
            catch (Exception exc)
            {
                Environment.FailFast(exc.Message);
            }
        }

        public bool CloseApplication
        {
            get { return m_CloseApplication; }
            set
            {
                m_CloseApplication = value;
                // The ampersand makes C the mnemonic key in both captions.
                btnClose.Text = m_CloseApplication ? "&Close Application" : "&Close";
            }
        }

        private void btnContinue_Click(object sender, EventArgs e)
        {
            Close();
        }

        private void btnSaveReport_Click(object sender, EventArgs e)
        {
            // Show File dialog where to save
            using (SaveFileDialog sfd = CreateSaveFileDialog("txt"))
            {
                // The two resource filters are joined with "|" into a single filter string.
                sfd.Filter = String.Format("{0}|{1}", Resources.BugReportExtensionFilter, Resources.AllFilesFilter);
                if (sfd.ShowDialog() == DialogResult.OK)
                {
                    // Save the bug report (e.g. Log file and screenshot)
                    if (m_Loggers == null)
                    {
                        LogHelper.SaveLogFilesToFile(sfd.FileName, GetFullErrorText());
                    }
                    else
                    {
                        LogHelper.SaveLogFilesToFile(sfd.FileName, GetFullErrorText(), m_Loggers);
                    }
                }
            }
        }

        #endregion

        /// <summary>
        /// The product name and version come from the assembly containing this dialog, not from the
        /// application's entry assembly. {2}{2} leaves a blank line before the error text.
        /// </summary>
        private string GetFullErrorText()
        {
            Assembly assembly = Assembly.GetExecutingAssembly();
            return string.Format("Error Report for {0} ({1}).{2}{2} {3}",
                Utils.GetProductNameFromAssemblyAttribute(assembly, "Product"), 
                assembly.GetName().Version,
                Environment.NewLine,
                txtError.Text);
        }

        private void linkSupportMailAddress_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            try
            {
                // This opens the shell's default mail handler. A Win32Exception means the handler
                // could not be launched, so the full link text is shown instead.
                Process.Start("mailto:" + e.Link.LinkData);
            }
            catch (Win32Exception)
            {
                MessageBox.Show(string.Format(Resources.MailClientNotFound, Environment.NewLine,
                    linkSupportMailAddress.Text), m_ApplicationName,
                    MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        public bool AllowRestart
        {
            get { return m_AllowRestart; }
            set
            {
                m_AllowRestart = value;
                btnRestart.Visible = m_AllowRestart;
            }
        }

        public bool ShowAdditionalInformation
        {
            get { return m_ShowAdditionalInformation; }
            set
            {
                m_ShowAdditionalInformation = value;
                labelError.Visible = m_ShowAdditionalInformation;
                txtError.Visible = m_ShowAdditionalInformation;
                // MinimumSize is set before Size so that shrinking from 355 to 200 pixels high is
                // not clamped by the previous minimum. The width stays at 521.
                MinimumSize = new Size(521, m_ShowAdditionalInformation ? 355 : 200);
                Size = new Size(521, m_ShowAdditionalInformation ? 355 : 200);
            }
        }

        /// <summary>
        /// A delegate returning true has handled the restart itself, so no new process starts. If
        /// it returns false, or if there is no delegate or restart is not allowed, the executable
        /// is launched again.
        /// </summary>
        private void btnRestart_Click(object sender, EventArgs e)
        {
            Process proc = new Process();
            proc.StartInfo = new ProcessStartInfo(Application.ExecutablePath);
            Log.InfoFormat("Restarting... \"{0}\".", Application.ExecutablePath);
            try
            {
                if (AllowRestart && m_OnRestartDelegate != null)
                {
                    if (!m_OnRestartDelegate())
                    {
                        proc.Start();
                    }
                }
                else
                {
                    proc.Start();
                }
            }
            catch (Win32Exception exc)
            {
                Log.Error("Could not restart application.", exc);
                MessageBox.Show(String.Format(Resources.RestartFailedFMT, m_ApplicationName),
                    Resources.RestartFailed, MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
            }
            // The Close button is clicked even after a failed start, so with CloseApplication true
            // the process always exits here.
            btnClose.PerformClick();
        }

        /// <summary>
        /// The dialog is hidden by shrinking it to zero size without a border. It then pumps
        /// messages and waits a second so windows behind it can repaint, captures the primary
        /// screen only, and restores its size and border.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        private void btnTakeScreenshot_Click(object sender, EventArgs e)
        {
            // Show File dialog where to save
            using (SaveFileDialog dialog = CreateSaveFileDialog("jpg"))
            {
                dialog.Filter = Resources.FileFilterJpg;
                if (dialog.ShowDialog() == DialogResult.OK)
                {
                    // need to resize in order to take correct screenshot
                    var oldSize = Size;
                    var oldMinSize = MinimumSize;
                    // The minimum size is cleared first; otherwise Size(0, 0) would be clamped to
                    // the old minimum.
                    MinimumSize = new Size(0, 0);
                    var oldBorderStyle = FormBorderStyle;
                    FormBorderStyle = FormBorderStyle.None;
                    Size = new Size(0, 0);
                    Application.DoEvents();
                    Thread.Sleep(1000);
                    Application.DoEvents();
                    Refresh();
                    using (Bitmap shot = CreateScreenshot(
                      Screen.PrimaryScreen.Bounds.Left,
                      Screen.PrimaryScreen.Bounds.Top,
                      Screen.PrimaryScreen.Bounds.Width,
                      Screen.PrimaryScreen.Bounds.Height))
                    {
                        try
                        {
                            // Save the Screenshot
                            shot.Save(dialog.FileName, ImageFormat.Jpeg);
                        }
                        catch (Exception exc)
                        {
                            MessageBox.Show(String.Format(Resources.FailedWriteImage,
                          Environment.NewLine, exc.Message), Application.ProductName,
                          MessageBoxButtons.OK, MessageBoxIcon.Error);
                        }
                    }
                    // Restoration also runs when saving fails, because the save exception is
                    // caught above.
                    Size = oldSize;
                    MinimumSize = oldMinSize;
                    FormBorderStyle = oldBorderStyle;
                }
            }
        }


        /// <summary>
        /// This returns a caller-owned bitmap of width by height pixels, copied from the screen at
        /// (left, top) into (0, 0). On a Win32Exception it logs the error and shows a message but
        /// still returns the bitmap without captured pixels, and the caller saves it anyway.
        /// </summary>
        private Bitmap CreateScreenshot(int left, int top, int width, int height)
        {
            var shot = new Bitmap(width, height);
            using (Graphics g = Graphics.FromImage(shot))
            {
                try
                {
                    System.Threading.Thread.Sleep(150);
                    g.CopyFromScreen(left, top, 0, 0, new Size(width, height));
                }
                catch (Win32Exception exc)
                {
                    Log.Error("Could not take screenshot.", exc);
                    MessageBox.Show(Resources.CreateScreenshotFailed, Application.ProductName,
                        MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
            return shot;
        }

        /// <summary>
        /// The caller disposes the dialog. AddExtension appends DefaultExt when the user types a
        /// name without an extension.
        /// </summary>
        private SaveFileDialog CreateSaveFileDialog(string fileExtension)
        {
            return new SaveFileDialog()
            {
                FileName = m_BugReportSuggestedFileName,
                DefaultExt = fileExtension,
                AddExtension = true,
            };
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Text and layout come from the resource file through ApplyResources. btnClose is both the
        /// AcceptButton and the CancelButton, so Enter and Escape both run the close path, which
        /// may exit the application. With ControlBox false, the title bar shows no buttons.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ExceptionDialog));
            this.lblHasProblem = new System.Windows.Forms.Label();
            this.panel3 = new System.Windows.Forms.Panel();
            this.panel1 = new System.Windows.Forms.Panel();
            this.btnTakeScreenshot = new System.Windows.Forms.Button();
            this.btnRestart = new System.Windows.Forms.Button();
            this.label4 = new System.Windows.Forms.Label();
            this.linkSupportMailAddress = new System.Windows.Forms.LinkLabel();
            this.txtError = new System.Windows.Forms.TextBox();
            this.labelError = new System.Windows.Forms.Label();
            this.btnSaveReport = new System.Windows.Forms.Button();
            this.btnClose = new System.Windows.Forms.Button();
            this.btnContinue = new System.Windows.Forms.Button();
            this.panel3.SuspendLayout();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // lblHasProblem
            // 
            resources.ApplyResources(this.lblHasProblem, "lblHasProblem");
            this.lblHasProblem.Name = "lblHasProblem";
            // 
            // panel3
            // 
            this.panel3.BackColor = System.Drawing.Color.White;
            this.panel3.Controls.Add(this.lblHasProblem);
            resources.ApplyResources(this.panel3, "panel3");
            this.panel3.Name = "panel3";
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.btnTakeScreenshot);
            this.panel1.Controls.Add(this.btnRestart);
            this.panel1.Controls.Add(this.label4);
            this.panel1.Controls.Add(this.linkSupportMailAddress);
            this.panel1.Controls.Add(this.txtError);
            this.panel1.Controls.Add(this.labelError);
            this.panel1.Controls.Add(this.btnSaveReport);
            this.panel1.Controls.Add(this.btnClose);
            this.panel1.Controls.Add(this.btnContinue);
            resources.ApplyResources(this.panel1, "panel1");
            this.panel1.Name = "panel1";
            // 
            // btnTakeScreenshot
            // 
            resources.ApplyResources(this.btnTakeScreenshot, "btnTakeScreenshot");
            this.btnTakeScreenshot.Name = "btnTakeScreenshot";
            this.btnTakeScreenshot.UseVisualStyleBackColor = true;
            this.btnTakeScreenshot.Click += new System.EventHandler(this.btnTakeScreenshot_Click);
            // 
            // btnRestart
            // 
            resources.ApplyResources(this.btnRestart, "btnRestart");
            this.btnRestart.Name = "btnRestart";
            this.btnRestart.UseVisualStyleBackColor = true;
            this.btnRestart.Click += new System.EventHandler(this.btnRestart_Click);
            // 
            // label4
            // 
            resources.ApplyResources(this.label4, "label4");
            this.label4.Name = "label4";
            // 
            // linkSupportMailAddress
            // 
            resources.ApplyResources(this.linkSupportMailAddress, "linkSupportMailAddress");
            this.linkSupportMailAddress.Name = "linkSupportMailAddress";
            this.linkSupportMailAddress.UseCompatibleTextRendering = true;
            this.linkSupportMailAddress.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkSupportMailAddress_LinkClicked);
            // 
            // txtError
            // 
            resources.ApplyResources(this.txtError, "txtError");
            this.txtError.BackColor = System.Drawing.Color.White;
            this.txtError.Name = "txtError";
            this.txtError.ReadOnly = true;
            // 
            // labelError
            // 
            resources.ApplyResources(this.labelError, "labelError");
            this.labelError.Name = "labelError";
            // 
            // btnSaveReport
            // 
            resources.ApplyResources(this.btnSaveReport, "btnSaveReport");
            this.btnSaveReport.Name = "btnSaveReport";
            this.btnSaveReport.UseVisualStyleBackColor = true;
            this.btnSaveReport.Click += new System.EventHandler(this.btnSaveReport_Click);
            // 
            // btnClose
            // 
            resources.ApplyResources(this.btnClose, "btnClose");
            this.btnClose.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnClose.Name = "btnClose";
            this.btnClose.UseVisualStyleBackColor = true;
            this.btnClose.Click += new System.EventHandler(this.btnClose_Click);
            // 
            // btnContinue
            // 
            resources.ApplyResources(this.btnContinue, "btnContinue");
            this.btnContinue.Name = "btnContinue";
            this.btnContinue.UseVisualStyleBackColor = true;
            this.btnContinue.Click += new System.EventHandler(this.btnContinue_Click);
            // 
            // ExceptionDialog
            // 
            this.AcceptButton = this.btnClose;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnClose;
            this.ControlBox = false;
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.panel3);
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

        #endregion

        /// <summary>
        /// Returns true when the callback has performed the restart itself.
        /// </summary>
        public delegate bool OnRestart();

    }
}

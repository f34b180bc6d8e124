/*
 * Runs a caller-supplied background task while a modal dialog shows the percentage, the current
 * step and the last few steps, and lets the user request cancellation. The constructor creates the
 * worker, and RunWorkerAndShowDialog starts it just before the dialog opens. Its progress and
 * completion events arrive on the UI thread and update the controls. Completion sets DialogResult,
 * which closes the dialog and returns OK. It returns Cancel when the task was cancelled, failed or
 * the user pressed Cancel.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using Vellalia.Windows.Forms.Properties;

namespace Vellalia.Windows.Forms.Dialogs
  {
  public class ProgressForm : Form
    {
    private bool         m_Cancelled;
    private BackgroundWorker m_Worker;
    private readonly object m_DoWorkArgument;
    private IContainer components;
    private Label lblPreviousTasks;
    private Label lblCurrentTask;
    private ProgressBar pbProgress;
    private Button btnCancel;
    private readonly System.Collections.Generic.List<string> m_PreviousTasks = new System.Collections.Generic.List<string>();
    public ProgressForm(DoWorkEventHandler doWork, object doWorkArgument)
      {
      this.InitializeComponent();

      this.lblCurrentTask.Text = string.Empty;
      this.lblPreviousTasks.Text = string.Empty;

      this.m_DoWorkArgument = doWorkArgument;
      this.InitializeBackgroundWorker(doWork);
      }

    public DialogResult RunWorkerAndShowDialog()
      {
      // The worker must start before ShowDialog, which blocks until the completion handler sets
      // DialogResult.
      this.m_Worker.RunWorkerAsync(this.m_DoWorkArgument);
      //
      // Here we add the ProgressForm to the message loop
      //
      return ShowDialog();
      }

    private void InitializeBackgroundWorker(DoWorkEventHandler doWork)
      {
      this.m_Worker = new BackgroundWorker()
        {
        WorkerReportsProgress      = true,
        WorkerSupportsCancellation = true
        };
      // The caller's handler runs on a worker thread. To stop early it must check
      // CancellationPending and set e.Cancel, and it reports steps with ReportProgress.
      this.m_Worker.DoWork                   += doWork;
      this.m_Worker.ProgressChanged          += new ProgressChangedEventHandler(this.backgroundWorker_ProgressChanged);
      this.m_Worker.RunWorkerCompleted       += new RunWorkerCompletedEventHandler(this.backgroundWorker_RunWorkerCompleted);
      }

    /// <summary>
    /// Percentages outside 0 to 100 leave the bar unchanged; any non-null UserState is shown as the
    /// new current task.
    /// </summary>
    private void backgroundWorker_ProgressChanged(object sender, ProgressChangedEventArgs e)
      {
      //
      // Update the progress bar value
      //
      if (e.ProgressPercentage >= 0 && e.ProgressPercentage <= 100)
        this.pbProgress.Value = e.ProgressPercentage;
      //
      // Check if we get a UserState
      //
      if (e.UserState != null)
        this.UpdateStatus(e.UserState.ToString());
      }

    private void UpdateStatus(string text)
      {
      // The outgoing current text is pushed into the history before being replaced, so the first
      // update stores the empty text set in the constructor. A sixth entry drops the oldest, so at
      // most five earlier lines are shown.
      this.m_PreviousTasks.Add(this.lblCurrentTask.Text);
      //
      // Only remember the last five tasks
      //
      if (this.m_PreviousTasks.Count > 5)
        this.m_PreviousTasks.RemoveAt(0);

      this.lblCurrentTask.Text = text;
      // Refresh repaints the labels at once instead of waiting for the next paint message.
      this.lblCurrentTask.Refresh();

      var builder = new StringBuilder(this.m_PreviousTasks.Count);
      foreach (var task in this.m_PreviousTasks)
        builder.AppendLine(task);

      this.lblPreviousTasks.Text = builder.ToString();
      this.lblPreviousTasks.Refresh();
      }

    private void backgroundWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs args)
      {
      //
      // Check if there was an error
      //
      if (args.Error != null)
        {
        // On failure the dialog is hidden before the message box and marked cancelled, so the
        // result below becomes Cancel.
        Hide();

        // Cancel
        this.m_Cancelled = true;

        MessageBoxHelper.ShowMessageBox(args.Error.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Hand);
        }
      if (this.m_Cancelled || args.Cancelled)
        {
        //
        // The work was cancelled
        //
        this.DialogResult = DialogResult.Cancel;
        }
      else
        //
        // Work completed successfully
        //
        this.DialogResult = DialogResult.OK;
      }

    /// <summary>
    /// The first press sets the flag and, if the task is still running, asks the worker to stop;
    /// the task only ends when its handler notices. Later presses only show a wait message, because
    /// the button has no DialogResult and only the completion handler closes the form. Escape also
    /// lands here, since this is the form's CancelButton.
    /// </summary>
    private void btnCancel_Click(object sender, EventArgs e)
      {
      //
      // Check if the form was already cancelled. If it is the user wants to close the form
      //
      if (this.m_Cancelled == false)
        {
        //
        // Set cancel flag if not already set and the work is still busy
        //
        this.m_Cancelled = true;
        if (this.m_Worker.IsBusy)
          {
          this.UpdateStatus("Cancelling... Please wait.");
          this.m_Worker.CancelAsync();
          }
        }
      else
        this.UpdateStatus("Action cancelled, please wait... (this may take a while)");
      }

    protected override void Dispose(bool disposing)
      {
      if (disposing && this.components != null)
        this.components.Dispose();
      base.Dispose(disposing);
      }

    private void InitializeComponent()
      {
      var resources = new ComponentResourceManager(typeof(ProgressForm));
      this.lblPreviousTasks = new Label();
      this.lblCurrentTask = new Label();
      this.pbProgress = new ProgressBar();
      this.btnCancel = new Button();
      this.SuspendLayout();
      //
      // lblPreviousTasks
      //
      this.lblPreviousTasks.ForeColor = SystemColors.GrayText;
      resources.ApplyResources(this.lblPreviousTasks, "lblPreviousTasks");
      this.lblPreviousTasks.Name = "lblPreviousTasks";
      //
      // lblCurrentTask
      //
      resources.ApplyResources(this.lblCurrentTask, "lblCurrentTask");
      this.lblCurrentTask.Name = "lblCurrentTask";
      //
      // pbProgress
      //
      resources.ApplyResources(this.pbProgress, "pbProgress");
      this.pbProgress.Name = "pbProgress";
      //
      // btnCancel
      //
      this.btnCancel.DialogResult = DialogResult.None;
      resources.ApplyResources(this.btnCancel, "btnCancel");
      this.btnCancel.Name = "btnCancel";
      this.btnCancel.UseVisualStyleBackColor = true;
      this.btnCancel.Click += new EventHandler(this.btnCancel_Click);
      //
      // ProgressForm
      //
      resources.ApplyResources(this, "$this");
      this.AutoScaleDimensions = new SizeF(6F, 13F);
      this.AutoScaleMode = AutoScaleMode.Font;
      this.CancelButton = this.btnCancel;
      this.btnCancel.DialogResult = DialogResult.None;
      this.Controls.Add(this.btnCancel);
      this.Controls.Add(this.pbProgress);
      this.Controls.Add(this.lblCurrentTask);
      this.Controls.Add(this.lblPreviousTasks);
      this.FormBorderStyle = FormBorderStyle.FixedDialog;
      this.MaximizeBox = false;
      this.MinimizeBox = false;
      this.Name = "ProgressForm";
      this.ShowIcon = false;
      this.ShowInTaskbar = false;
      this.TopMost = true;
      this.ResumeLayout(false);
      }
    }
  }

/*
 * Reports progress and status text through a worker, doing nothing when the worker is null or not
 * set to report progress.
 */
using System.ComponentModel;

namespace Vellalia.Windows.Forms.Dialogs
  {
  public static class ProgressHelper
    {
    public static void SetWorkerProgress(BackgroundWorker worker, int progressPercentage, string text)
      {
      if (worker == null)
        return;

      if (worker.WorkerReportsProgress)
        worker.ReportProgress(progressPercentage, text);
      }
    }
  }

/*
 * Runs a sequence of named jobs, each applying a delegate to one item, and reports their progress
 * through a BackgroundWorker's ReportProgress. TaskManager collects Task objects through AddTask
 * and in Run executes them in the order they were added. Each task checks its start predicate and
 * cancellation, lends itself as progress sink to items implementing ITaskAware, and logs its
 * timing. Cancellation inside a task surfaces as TaskCancellationException from Proceed, which
 * ends the remaining run.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using Vellalia.Windows.Forms.Wizard.Log;
using log4net;

namespace Vellalia.Windows.Forms.Wizard
{
    public class Task<T> : ITaskProgress
    {
        private ILog m_ImportLog;
        public ILog ImportLog
        {
            get
            {
                if (m_ImportLog == null)
                    m_ImportLog = LogManager.GetLogger("Import");
                return m_ImportLog;
            }
        }

        private ILog m_ProgressLog;
        public ILog ProgressLog
        {
            get
            {
                if (m_ProgressLog == null)
                    m_ProgressLog = LogManager.GetLogger("Import.Progress");
                return m_ProgressLog;
            }
        }

        private string m_Name = "task";
        private TaskRunAction<T> m_Runner;
        private TaskRunPredicate<T> m_StartCondition;
        private T m_Item;
        private BackgroundWorker m_Worker;

        public Task(BackgroundWorker worker, string name, T item, TaskRunAction<T> runner, TaskRunPredicate<T> runCondition)
        {
            m_Runner = runner;
            m_StartCondition = runCondition;
            m_Worker = worker;
            m_Name = name;
            m_Item = item;
        }

        Stopwatch m_Stopwatch;
        /// <summary>
        /// TimeSpan.MinValue marks a task that has not run yet. After Run it holds the task's total
        /// time, and skipped tasks are timed too.
        /// </summary>
        public TimeSpan ElapsedTime
        {
            get
            {
                if (m_Stopwatch != null)
                    return m_Stopwatch.Elapsed;
                else
                    return TimeSpan.MinValue;
            }
        }

        internal void Run()
        {
            m_Stopwatch = new Stopwatch();
            m_Stopwatch.Start();

            string infoMessage;
            TimeSpan timeElapsed;
            // The predicate is evaluated first, and its message is logged when the task is
            // skipped. A pending cancellation also skips the task; the logged reason is then the
            // predicate's message, which is empty for the default predicate.
            if (m_StartCondition(m_Item, out infoMessage) && !m_Worker.CancellationPending)
            {
                // The item can call back Proceed, SetInfo and SetMaximum while the runner works.
                // The finally detaches it even if the runner throws.
                var taskAwareItem = m_Item as ITaskAware;
                if (taskAwareItem != null)
                    taskAwareItem.Progress = this;
                try
                {
                    ImportLog.InfoFormat("Starting task: {0}.", m_Name);
                    ((ITaskProgress)this).SetInfo(m_Name);
                    // If the runner throws, including cancellation raised from Proceed, the
                    // exception leaves Run. The stopwatch keeps running and the timing line is not
                    // logged.
                    m_Runner(m_Item);
                    ((ITaskProgress)this).SetInfo("");
                }
                finally
                {
                    if (taskAwareItem != null)
                        taskAwareItem.Progress = null;
                }
            }
            else
                ImportLog.InfoFormat("Skipping {0} task ({1}).", m_Name, infoMessage);

            m_Stopwatch.Stop();
            timeElapsed = m_Stopwatch.Elapsed;
            // Logs hours, minutes and seconds; 1 h 5 min 7 s is written as 01:05.07.
            ImportLog.InfoFormat("Task '{0}' took {1:00}:{2:00}.{3:00}.", m_Name, timeElapsed.Hours, timeElapsed.Minutes, timeElapsed.Seconds);
        }

        void ITaskProgress.Proceed()
        {
            // The progress percentage is always 0 and the ProgressMessage carries the meaning.
            // ReportProgress needs WorkerReportsProgress set to true on the worker.
            m_Worker.ReportProgress(0, ProgressMessage.ProgressPerformStepMessage());
            if (m_Worker.CancellationPending)
                throw new TaskCancellationException("Import cancelled by user.");
        }

        void ITaskProgress.SetInfo(string msg)
        {
            m_Worker.ReportProgress(0, ProgressMessage.ProgressTextChangeMessage(msg));
        }

        void ITaskProgress.SetMaximum(int value)
        {
            m_Worker.ReportProgress(0, ProgressMessage.ProgressMaximumValueChangeMessage(value));
        }
    }

    public class TaskManager<T>
    {
        Stopwatch m_Stopwatch;
        public TimeSpan ElapsedTime
        {
            get
            {
                if (m_Stopwatch != null)
                    return m_Stopwatch.Elapsed;
                else
                    return TimeSpan.MinValue;
            }
        }

        readonly BackgroundWorker m_Worker;

        readonly List<Task<T>> m_Tasks = new List<Task<T>>();
        public TaskManager(BackgroundWorker worker)
        {
            m_Worker = worker;
        }

        public Task<T> AddTask(string name, T item, TaskRunAction<T> runner, TaskRunPredicate<T> runCondition)
        {
            var task = new Task<T>(m_Worker, name, item, runner, runCondition);
            m_Tasks.Add(task);
            return task;
        }

        /// <summary>
        /// In this overload the start condition always allows the run and gives an empty message.
        /// </summary>
        public Task<T> AddTask(string name, T item, TaskRunAction<T> runner)
        {
            TaskRunPredicate<T> runCondition = (T unused, out string infoMessage) =>
            {
                infoMessage = "";
                return true;
            };

            var task = new Task<T>(m_Worker, name, item, runner, runCondition);
            m_Tasks.Add(task);
            return task;
        }

        public void Run()
        {
            m_Stopwatch = new Stopwatch();
            m_Stopwatch.Start();
            Loggers.WizardLog.InfoFormat("Import started ({0}).", DateTime.Now);
            // Tasks run one after another on the calling thread, in the order they were added.
            foreach (var task in m_Tasks)
                task.Run();
            m_Stopwatch.Stop();
            Loggers.WizardLog.InfoFormat("Finished ({0}).", DateTime.Now);
        }
    }
}

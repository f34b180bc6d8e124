/*
 * Resets the layout by reloading the current perspective through the page service. Before that, it
 * brings every open workbench window to the front and focuses its first control. An
 * InvalidOperationException carrying one specific docking message is handled: the command shows a
 * message box, runs the close-workbench command and returns a fatal failure.
 */
using System;
using System.Windows.Forms;

using Ixvivex.Core.Runtime;
using Ixvivex.Core.Runtime.Commands;
using Ixvivex.Core.Runtime.UndoRedo;
using Ixvivex.UI.Workbench.Internal.Properties;
using Ixvivex.UI.Workbench.Internal.Resources;

namespace Ixvivex.UI.Workbench.Internal.Commands
{
    [ExecutableDescription(typeof(Messages), "ResetPerspectiveCommandDescription")]
    [SupportsUndoRedo(false)]
    internal class ResetPerspectiveCommand : IExecutable
    {
        private readonly IPageService    m_PageService;
        private readonly ICommandService m_CommandService;

        #region C'tor

        public ResetPerspectiveCommand (IPageService pageService, ICommandService commandService)
        {
            m_PageService    = pageService;
            m_CommandService = commandService;
        }

        #endregion

        #region IExecutable Members

        public IExecutionResult Execute (IExecutionArguments arguments)
        {
            try
            {
                // Focus is moved onto each workbench window before LoadPerspective runs, so the
                // reload starts with that window active.
                foreach (Form form in Application.OpenForms)
                {
                    if (form is WorkbenchWindow)
                    {
                        form.Activate();
                        form.Focus();
                        if (form.Controls.Count > 0)
                        {
                            form.Controls[0].Focus();
                        }
                    }
                }

                m_PageService.LoadPerspective(m_PageService.CurrentPerspective);
            }
            catch (InvalidOperationException exc)
            {
                // Only this exact message text is handled. Any other InvalidOperationException
                // falls through to the success result, and other exception types propagate to the
                // caller.
                if (exc.Message.Contains("ActiveContent must be one of the visible contents, or null if there is no visible content"))
                {
                    MessageBox.Show(Properties.Resources.FailedToResetWindowLayout);
                    m_CommandService.GetCommand("ixvivex.ui.workbench.internal.closeWorkbenchCommand").Execute(CommandExecutionArguments.CreateEmptyArguments(this));

                    return ExecutionResult.CreateFatalFailure("Failed to reset layout. This is a known bug. Please shutdown.", exc);
                }
            }
            return ExecutionResult.CreateSuccess();
        }

        #endregion
    }
}

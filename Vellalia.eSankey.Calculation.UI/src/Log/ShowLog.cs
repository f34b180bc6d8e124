/*
 * Opens the log dialog for a model id through the dialog service, using an injected factory that
 * creates the dialog for that id.
 */
using System;
using Vellalia.Core;

namespace Vellalia.eSankey.Calculation.UI.Log
{
    [IoC]
    internal class ShowLog : IShowLog
    {
        readonly Func<ModelId, LogDialog> m_logDialogFactory;

        readonly IDialogService m_DialogService;

        public ShowLog(IDialogService dialogService, Func<ModelId, LogDialog> logDialogFactory)
        {
            if (dialogService == null)
                throw new ArgumentNullException(nameof(dialogService));
            if (logDialogFactory == null)
                throw new ArgumentNullException(nameof(logDialogFactory));

            m_DialogService = dialogService;
            m_logDialogFactory = logDialogFactory;
        }

        public void ShowLogFor(ModelId modelId)
        {
            if (modelId == null)
                throw new ArgumentNullException(nameof(modelId));

            // The factory call sits inside a lambda, so the dialog is built only when the dialog
            // service shows it. The dialog's result is ignored.
            m_DialogService.ShowDialog(() => m_logDialogFactory(modelId));
        }
    }
}

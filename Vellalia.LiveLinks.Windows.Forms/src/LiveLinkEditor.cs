/*
 * Shows live link editing dialogs. Each Edit call builds a dialog with OK and Cancel, makes an
 * edit view its content, and passes the log, service, links and operation configuration to the
 * view. It then shows the dialog modally, owned by the first open form. The single-link overload
 * ignores the dialog result, while the overload for several links reports whether OK was chosen.
 */
using Ixvivex.UI.Dialogs;
using Ixvivex.UI.WinForms.Dialogs;
using Vellalia.Core.Logging;
using Vellalia.LiveLinks.Windows.Forms.Views;
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace Vellalia.LiveLinks.Windows.Forms
{
    /// <summary>
    /// One instance serves as both ILiveLinkEditor and ILiveLinkPropertyEditor, keeping only the
    /// log and service it was constructed with.
    /// </summary>
    class LiveLinkEditor : ILiveLinkEditor, ILiveLinkPropertyEditor
    {
        private readonly ILog m_Log;
        private readonly ILiveLinkService m_Service;

        public LiveLinkEditor(ILog log, ILiveLinkService service)
        {
            m_Log = log;
            m_Service = service;
        }

        public void Edit(ILiveLink link, LiveLinksOperationConfiguration configuration)
        {
            using (Dialog customizableDialog = new Dialog())
            {
                customizableDialog.Buttons = new[] { ButtonType.OK, ButtonType.Cancel };

                using (var view = new EditLiveLinkView())
                {
                    ((IDialogInitialize)customizableDialog).Icon = System.Drawing.Icon.FromHandle(LiveLinkImages.ManageLiveLinks.GetHicon());
                    customizableDialog.Content = view;
                    customizableDialog.Title = Properties.Resources.EditLiveLinkCaption;

                    view.Configure(m_Log, m_Service, link, configuration);
                    // Application.OpenForms[0] needs at least one open form; with none, the
                    // indexer throws.
                    customizableDialog.ShowModal(Application.OpenForms[0]);
                }
            }
        }

        /// <summary>
        /// Returns true only when the dialog reports OK; Cancel, closing the window and any other
        /// result all count as false.
        /// </summary>
        public bool Edit(IEnumerable<ILiveLink> links, LiveLinksOperationConfiguration configuration)
        {
            bool result;
            using (Dialog customizableDialog = new Dialog())
            {
                customizableDialog.Buttons = new[] { ButtonType.OK, ButtonType.Cancel };

                // The dialog disposes the view along with itself. Disposed on its own first, while
                // still placed in the dialog, the view throws under Mono after a click on Cancel.
                var view = new EditLiveLinksView();
                ((IDialogInitialize)customizableDialog).Icon = System.Drawing.Icon.FromHandle(LiveLinkImages.ManageLiveLinks.GetHicon());
                customizableDialog.Content = view;
                customizableDialog.Title = Properties.Resources.EditLiveLinksCaption;

                view.Configure(m_Log, m_Service, links, configuration);
                // The result is read inside the using block, before the dialog is disposed, and
                // carried out through the local.
                result = customizableDialog.ShowModal(Application.OpenForms[0]) == Ixvivex.Core.Runtime.DecisionRequestResult.OK;
            }

            return result;
        }

        /// <summary>
        /// This text and the single-link dialog title share EditLiveLinkCaption, while the
        /// multi-link dialog uses EditLiveLinksCaption.
        /// </summary>
        public string OperationDisplayText
        {
            get { return Properties.Resources.EditLiveLinkCaption; }
        }

        public event EventHandler<LiveLinkOperationDataProcessingFailedEventArgs> DataProcessingFailed;
        public event EventHandler<LiveLinkOperationDataProcessedEventArgs> DataProcessed;
        public event EventHandler<LiveLinkOperationExecutingEventArgs> Executing;
        public event EventHandler<LiveLinkOperationExecutedEventArgs> Executed;
    }
}

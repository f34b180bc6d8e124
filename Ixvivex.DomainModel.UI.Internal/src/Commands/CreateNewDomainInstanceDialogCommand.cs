/*
 * Shows a modal dialog in which the user creates new domain instances and adds them to a
 * repository. Subclasses supply the repository, the typed inner dialog and how values are copied
 * into an instance. Execute fetches the repository, builds an outer customizable dialog with Ok
 * and Cancel, places a freshly built inner dialog inside it and hooks button clicks. Automatic
 * closing on button click is turned off, so closing is left to the click handling and to
 * CloseOrClearDialog. After a successful add, the KeepCreateDialogOpen setting decides whether the
 * inner dialog is cleared for another entry or the dialog is closed.
 */
using Ixvivex.Core.Runtime;
using Ixvivex.Core.Runtime.Globalization;
using Ixvivex.UI.Dialogs;
using Ixvivex.UI.WinForms.Dialogs;
using Ixvivex.UI.Workbench;
using Ixvivex.DomainModel.UI.Internal.Resources;
using Ixvivex.DomainModel.UI.Properties;
using Ixvivex.DomainModel.UI;
using Ixvivex.DomainModel;
namespace Ixvivex.DomainModel.UI.Internal.Commands {

    public abstract partial class CreateNewDomainInstanceDialogCommand<TInstance, TDialog> : IExecutable
    where TDialog : ICreateDomainInstanceDialog<TInstance> {
        readonly IObjectBuilderService m_ObjectBuilder;
        readonly IGlobalizationService m_GlobalizationService;
        readonly IDialogFactory m_DialogFactory;

        /// <summary>
        /// Fetched again at the start of each Execute and used later by TrySaveInstance, so saving
        /// relies on Execute having run first.
        /// </summary>
        IDomainRepository<TInstance> m_DomainRepository;

        protected abstract IDomainRepository<TInstance> GetDomainRepository();
        protected abstract bool TryCopyValues(TInstance domainInstance);

        protected CreateNewDomainInstanceDialogCommand(IObjectBuilderService objectBuilder, IGlobalizationService globalizationService, IDialogFactory dialogFactory, string dialogTitle) {
            m_ObjectBuilder = objectBuilder;
            m_GlobalizationService = globalizationService;
            m_DialogFactory = dialogFactory;
            DialogTitle = dialogTitle;
        }

        protected string DialogTitle { get; set; }
        protected TDialog InnerDialog { get; set; }
        protected ICustomizableDialog Dialog { get; set; }

        public IExecutionResult Execute(IExecutionArguments arguments) {
            
            m_DomainRepository = GetDomainRepository();
            // A null repository fails the command before any dialog is created or shown.
            if(m_DomainRepository == null) {
                return ExecutionResult.CreateFailure(Messages.CreateNewDomainInstanceDialogFailed);
            }

            DialogConfiguration configuration = new DialogConfiguration();
            // Without this the dialog would close on Ok even when the add fails, losing the user's
            // input.
            configuration.AutomaticCloseOnButtonClick = false;
            configuration.StartPosition = DialogStartPosition.CenterParent;
            this.Dialog = m_DialogFactory.CreateDialog<ICustomizableDialog>("ixvivex.ui.workbench.internal.dialogs.dialog", "NewDialog", configuration);
            this.Dialog.Title = DialogTitle ?? string.Empty;
            ButtonType[] buttons = new ButtonType[] { ButtonType.Ok, ButtonType.Cancel };
            this.Dialog.Buttons = buttons;

            // A new transient inner dialog is built on every execution, so no entered values carry
            // over between runs.
            InnerDialog = m_ObjectBuilder.BuildTransient<TDialog>(typeof(TDialog));

            // Configuration runs before the inner dialog is set as content, so it is already
            // prepared when shown.
            ConfigureDialog(InnerDialog, Dialog);

            this.Dialog.Content = InnerDialog;

            this.Dialog.ButtonClicked += OnDialogButtonClicked;

            // HandleOkayResult runs only when ShowModal returns Yes; the default implementation
            // does nothing.
            if (DecisionRequestResult.Yes == this.Dialog.ShowModal()) {
                HandleOkayResult();
            }
            return ExecutionResult.CreateSuccess();
        }

        void TrySaveInstance(TInstance domainInstance) {
            // When Add returns false the dialog is left untouched, so the user can correct the
            // values and try again.
            if (m_DomainRepository.Add(domainInstance)) {
                CloseOrClearDialog();
            }
        }

        void CloseOrClearDialog() {
            // Keeping the dialog open clears the inner dialog and prepares it for a fresh
            // instance, allowing several instances to be created in one session.
            if (Settings.Default.KeepCreateDialogOpen) {
                InnerDialog.Clear();
                ConfigureDialogFreshDomainInstance(InnerDialog);
            } else {
                Dialog.Close();
            }
        }

        protected virtual void HandleOkayResult() {
            
        }

        /// <summary>
        /// Overrides that skip the base call also skip preparing the inner dialog for a fresh
        /// instance.
        /// </summary>
        protected virtual void ConfigureDialog(TDialog newDialog, ICustomizableDialog dialog) {
            ConfigureDialogFreshDomainInstance(newDialog);
        }
    }
}

using Ixvivex.UI.Dialogs;

namespace Ixvivex.DomainModel.UI.Internal.Commands {

    public abstract partial class CreateNewDomainInstanceDialogCommand<TInstance, TDialog> {

        /// <summary>
        /// Gives the inner dialog a fresh instance of the repository's store, which its values go
        /// to.
        /// </summary>
        void ConfigureDialogFreshDomainInstance(TDialog dialog) {
            dialog.Configure(m_DomainRepository.Store.Activator.CreateInstance<TInstance>());
        }

        /// <summary>
        /// OK saves the inner dialog's instance once its values are copied; Cancel closes the
        /// dialog.
        /// </summary>
        void OnDialogButtonClicked(object sender, DialogButtonClickedEventArgs e) {
            if (e.ButtonClicked == ButtonType.Ok) {
                TInstance domainInstance = InnerDialog.DomainInstance;
                if (TryCopyValues(domainInstance)) {
                    TrySaveInstance(domainInstance);
                }
            }

            if (e.ButtonClicked == ButtonType.Cancel) {
                Dialog.Close();
            }
        }
    }
}

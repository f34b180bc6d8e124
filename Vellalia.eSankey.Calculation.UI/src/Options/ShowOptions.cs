/*
 * Opens the options dialog for one model through the dialog service and reports whether the user
 * confirmed it.
 */
using System;
using JetBrains.Annotations;

namespace Vellalia.eSankey.Calculation.UI.Options
{
    [Core.IoC]
    class ShowOptions : IShowOptions
    {
        private readonly IDialogService m_DialogService;
        private readonly Func<ModelId, OptionsDialog> m_OptionsDialogFactory;

        public ShowOptions(IDialogService dialogService, Func<ModelId, OptionsDialog> optionsDialogFactory)
        {
            if (dialogService == null)
            {
                throw new ArgumentNullException(nameof(dialogService));
            }

            if (optionsDialogFactory == null)
            {
                throw new ArgumentNullException(nameof(optionsDialogFactory));
            }

            m_DialogService = dialogService;
            m_OptionsDialogFactory = optionsDialogFactory;
        }

        [ContractAnnotation("modelId:null => halt")]
        public bool ShowOptionsFor(ModelId modelId)
        {
            if (modelId == null)
            {
                throw new ArgumentNullException(nameof(modelId));
            }

            // The service receives a factory rather than a window, so the dialog and its view
            // model are built when the service invokes it; the lambda captures modelId.
            bool? result = m_DialogService.ShowDialog(() => m_OptionsDialogFactory.Invoke(modelId));

            // Only an explicit true counts as confirmed; false and null both give false.
            return result == true;
        }
    }
}

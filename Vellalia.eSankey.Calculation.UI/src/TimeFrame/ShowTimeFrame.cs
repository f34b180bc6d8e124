/*
 * Opens the time frame dialog for one model through the dialog service and returns true only when
 * the dialog ends with a result of true.
 */
using System;
using JetBrains.Annotations;

namespace Vellalia.eSankey.Calculation.UI.TimeFrame
{
    [Core.IoC]
    class ShowTimeFrame : IShowTimeFrame
    {
        private readonly Func<ModelId, TimeFrameDialog> m_TimeFrameDialogFactory;
        private readonly IDialogService m_DialogService;

        public ShowTimeFrame(IDialogService dialogService, Func<ModelId, TimeFrameDialog> timeFrameDialogFactory)
        {
            if (dialogService == null)
            {
                throw new ArgumentNullException(nameof(dialogService));
            }

            if (timeFrameDialogFactory == null)
            {
                throw new ArgumentNullException(nameof(timeFrameDialogFactory));
            }

            m_DialogService = dialogService;
            m_TimeFrameDialogFactory = timeFrameDialogFactory;
        }

        [ContractAnnotation("modelId:null => halt")]
        public bool ShowTimeFrameFor(ModelId modelId)
        {
            if (modelId == null)
            {
                throw new ArgumentNullException(nameof(modelId));
            }

            // Passing a factory lets the service create the dialog itself; the lambda captures
            // modelId for that call.
            bool? result = m_DialogService.ShowDialog(() => m_TimeFrameDialogFactory.Invoke(modelId));

            // False and null results both map to false.
            return result == true;
        }
    }
}

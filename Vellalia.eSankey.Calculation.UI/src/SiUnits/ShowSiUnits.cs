/*
 * Opens the available-SI-units dialog through the dialog service, creating a new dialog from the
 * injected factory each time Show is called.
 */
using System;
using Vellalia.Core;

namespace Vellalia.eSankey.Calculation.UI.SiUnits
{
    [IoC]
    internal class ShowSiUnits : IShowSiUnits
    {
        private readonly IDialogService m_DialogService;
        private readonly Func<AvailableSiUnitsDialog> m_AvailableUnitsDialogFactory;

        public ShowSiUnits(IDialogService dialogService, Func<AvailableSiUnitsDialog> availableUnitsDialogFactory)
        {
            // Both dependencies are checked up front so that a null dependency fails at
            // construction rather than on the first Show.
            if (dialogService == null)
            {
                throw new ArgumentNullException(nameof(dialogService));
            }

            if (availableUnitsDialogFactory == null)
            {
                throw new ArgumentNullException(nameof(availableUnitsDialogFactory));
            }

            m_DialogService = dialogService;
            m_AvailableUnitsDialogFactory = availableUnitsDialogFactory;
        }

        public void Show()
        {
            m_DialogService.ShowDialog(() => m_AvailableUnitsDialogFactory());
        }
    }
}

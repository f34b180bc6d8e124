/*
 * Backs the time frame dialog: loads the model's time frame for editing and, through CloseCommand,
 * saves it when the save flag is set and closes the window with that flag as dialog result. The
 * command parameter is a Tuple of the window and the save flag.
 */
using System;
using System.Windows;
using Vellalia.eSankey.Calculation.UI.Advanced.Wpf;
using JetBrains.Annotations;
using Prism.Commands;

namespace Vellalia.eSankey.Calculation.UI.TimeFrame
{
    class TimeFrameDialogViewModel : ViewModelBase
    {
        private readonly ITimeFrameModelRepository m_TimeFrameModelRepository;

        public TimeFrameDialogViewModel(ITimeFrameModelRepository timeFrameModelRepository,
                                        [NotNull] ModelId modelId)
        {
            if (timeFrameModelRepository == null)
            {
                throw new ArgumentNullException(nameof(timeFrameModelRepository));
            }

            if (modelId == null)
            {
                throw new ArgumentNullException(nameof(modelId));
            }

            CloseCommand = new DelegateCommand<Tuple<Window, bool>>(CloseDialog);

            m_TimeFrameModelRepository = timeFrameModelRepository;
            TimeFrame = m_TimeFrameModelRepository.Get(modelId);
        }

        public DelegateCommand<Tuple<Window, bool>> CloseCommand { get; }

        public TimeFrameModel TimeFrame { get; }

        private void CloseDialog(Tuple<Window, bool> parameter)
        {
            if (parameter == null)
            {
                throw new ArgumentNullException(nameof(parameter));
            }

            bool save = parameter.Item2;

            if (save)
            {
                // Writes the edited fields back to the stored time frame; a cancel leaves it
                // untouched, since the edited TimeFrameModel is a separate copy.
                m_TimeFrameModelRepository.Save(TimeFrame);
            }

            Window window = parameter.Item1;

            // A null window still allows saving but skips setting the result.
            if (window != null)
            {
                window.DialogResult = save;
            }
        }
    }
}

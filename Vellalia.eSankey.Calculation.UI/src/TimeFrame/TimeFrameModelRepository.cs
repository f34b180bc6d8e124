/*
 * Maps between a model's stored domain time frame and the editable TimeFrameModel. Get loads the
 * stored time frame, or the default when none exists, and copies it into a new model; Save reloads
 * the stored object, overwrites its five mapped fields and writes it back.
 */
using System;
using Vellalia.eSankey.Calculation.DomainModel.TimeFrames;
using JetBrains.Annotations;

namespace Vellalia.eSankey.Calculation.UI.TimeFrame
{
    [Core.IoC]
    class TimeFrameModelRepository : ITimeFrameModelRepository
    {
        private readonly ITimeFrameRepository m_TimeFrameRepository;

        public TimeFrameModelRepository(ITimeFrameRepository timeFrameRepository)
        {
            if (timeFrameRepository == null)
            {
                throw new ArgumentNullException(nameof(timeFrameRepository));
            }

            m_TimeFrameRepository = timeFrameRepository;
        }

        [NotNull]
        public TimeFrameModel Get([NotNull] ModelId modelId)
        {
            if (modelId == null)
            {
                throw new ArgumentNullException(nameof(modelId));
            }

            DomainModel.TimeFrames.TimeFrame timeFrame;

            if (!m_TimeFrameRepository.TryGetTimeFrame(modelId, out timeFrame))
            {
                timeFrame = DomainModel.TimeFrames.TimeFrame.CreateDefault();
            }

            // MaxNumberOfPeriods has to stay ahead of Periods in this initializer, because Periods
            // is clamped against the current maximum; if Periods came first, the maximum would
            // still read as 1 and every stored period count would load as 1.
            return new TimeFrameModel(modelId)
            {
                Description = timeFrame.Description,
                InitialDate = timeFrame.InitialDate,
                MaxNumberOfPeriods = timeFrame.MaxNumberOfPeriods,
                Periods = timeFrame.Periods,
                Unit = timeFrame.Unit
            };
        }

        public void Save([NotNull] TimeFrameModel timeFrameModel)
        {
            if (timeFrameModel == null)
            {
                throw new ArgumentNullException(nameof(timeFrameModel));
            }

            DomainModel.TimeFrames.TimeFrame timeFrame;

            // Reloading the stored object keeps any members of the domain time frame that are not
            // assigned below.
            if (!m_TimeFrameRepository.TryGetTimeFrame(timeFrameModel.ModelId, out timeFrame))
            {
                timeFrame = DomainModel.TimeFrames.TimeFrame.CreateDefault();
            }

            timeFrame.Description = timeFrameModel.Description;
            timeFrame.InitialDate = timeFrameModel.InitialDate;
            timeFrame.MaxNumberOfPeriods = timeFrameModel.MaxNumberOfPeriods;
            timeFrame.Periods = timeFrameModel.Periods;
            timeFrame.Unit = timeFrameModel.Unit;

            m_TimeFrameRepository.Save(timeFrameModel.ModelId, timeFrame);
        }
    }
}

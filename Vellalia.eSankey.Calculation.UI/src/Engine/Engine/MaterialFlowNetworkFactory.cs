using System;
using Vellalia.eSankey.Calculation.DomainModel.TimeFrames;

namespace Vellalia.eSankey.Calculation.Engine.Engine
{
    public static class MaterialFlowNetworkFactory
    {
        /// <summary>
        /// Builds the calculation period with sequence number seqNo that starts periodOffset periods
        /// of the time frame after begin. A period spans the whole time frame (its number of periods
        /// times the period unit); resultDate is set to the period's end.
        /// </summary>
        public static Period CreatePeriod(TimeFrame timeFrame, DateTime begin, int seqNo, int periodOffset, out DateTime resultDate)
        {
            if (timeFrame == null)
            {
                throw new ArgumentNullException(nameof(timeFrame));
            }
            var days = timeFrame.TotalDays;
            var periodBegin = begin.AddDays(periodOffset * days);
            resultDate = periodBegin.AddDays(days);
            return new Period(new PeriodId(Guid.NewGuid()), seqNo, periodBegin, resultDate, days, seqNo == 0, true);
        }
    }
}

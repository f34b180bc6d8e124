/*
 * Pairs a Guid-based PeriodId with Period, one numbered slice in a sequence with begin and end
 * dates, a day count and first/last flags, all fixed at construction. Two static helpers convert a
 * quantity measured over a period into a per-year rate and back.
 */
using System;
using Vellalia.eSankey.Calculation.SI_Units;

namespace Vellalia.eSankey.Calculation.DomainModel.TimeFrames
{
    public class PeriodId : AggregateId
    {
        public PeriodId(Guid id)
            : base(id)
        {
        }
    }

    public class Period
    {
        /// <summary>
        /// Mean Gregorian year length; DaysPerMonth is this divided by 12.
        /// </summary>
        public static double DaysPerYear = 365.2425;

        public static double DaysPerMonth = 30.436875;

        public static double DaysPerWeek = 7.0;

        public PeriodId Id
        {
            get;
            private set;
        }

        public int SeqNo
        {
            get;
            private set;
        }

        public DateTime PeriodBegin
        {
            get;
            private set;
        }

        public DateTime PeriodEnd
        {
            get;
            private set;
        }

        public double Days
        {
            get;
            private set;
        }

        public bool FirstPeriod
        {
            get;
            private set;
        }

        public bool LastPeriod
        {
            get;
            private set;
        }


        /// <summary>
        /// Uses the date span from ToOADate, not Days: 10 units over a 30-day period give 10 ×
        /// 365.2425 / 30 = 121.7475 per year. Equal begin and end divide by zero, giving infinity
        /// or NaN rather than an exception.
        /// </summary>
        public static double QuantityToQuantityPerYear(Period period, double quantity)
        {
            return quantity * DaysPerYear / (period.PeriodEnd.ToOADate() - period.PeriodBegin.ToOADate());

        }

        /// <summary>
        /// Inverse of the method above: 121.7475 per year over 30 days gives back 10.
        /// </summary>
        public static double QuantityPerYearToQuantity(Period period, double quantityPerYear)
        {
            return quantityPerYear / DaysPerYear * (period.PeriodEnd.ToOADate() - period.PeriodBegin.ToOADate());
        }

        public Period(PeriodId id, int aSeqNo, DateTime begin, DateTime end, double days, bool first, bool last)
        {
            this.Id = id;
            this.SeqNo = aSeqNo;
            this.PeriodBegin = begin;
            this.PeriodEnd = end;
            this.Days = days;
            this.FirstPeriod = first;
            this.LastPeriod = last;
        }

        public override string ToString() 
        {
            return PeriodBegin.ToShortDateString() + " - " + PeriodEnd.ToShortDateString();
        }
    }
}

/*
 * Checks the library's time arithmetic and unit conversion directly, with no host, plug-in or
 * window involved. It covers a twelve-month time frame against the mean year, scaling a quantity
 * between one period and a year, and parsing and converting values with the default unit
 * converter. Each test builds its own objects, so no state passes between them.
 */
using System;
using System.Linq;
using Vellalia.eSankey.Calculation.DomainModel.TimeFrames;
using Vellalia.eSankey.Calculation.SI_Units;
using Xunit;

namespace Vellalia.eSankey.Calculation.Tests
{
    public class TimeFrameAndUnitsTests
    {
        [Fact]
        public void TwelveMonthsMakeAMeanYear()
        {
            var timeFrame = TimeFrame.CreateDefault();
            timeFrame.Unit = PeriodUnit.Month;
            timeFrame.MaxNumberOfPeriods = 12;
            timeFrame.Periods = 12;

            // Twelve periods of a month must add up to exactly Period.DaysPerYear.
            Assert.Equal(Period.DaysPerYear, timeFrame.TotalDays, 9);
            // Seconds is compared with a single month of 30.436875 days (2,629,746 s), which is a
            // twelfth of 365.2425 days.
            Assert.Equal(30.436875 * 86400, timeFrame.Seconds, 6);
        }

        [Fact]
        public void QuantityOverAPeriodScalesToAYearAndBack()
        {
            var begin = new DateTime(2016, 1, 1);
            var period = new Period(new PeriodId(Guid.NewGuid()), 1, begin, begin.AddDays(30), 30, true, true);

            // The rate is the quantity over the period's 30 days scaled to a year: 10 / 30 ×
            // 365.2425 = 121.7475.
            var perYear = Period.QuantityToQuantityPerYear(period, 10);

            Assert.Equal(121.7475, perYear, 9);
            // The reverse conversion must give back exactly the 10 that went in.
            Assert.Equal(10, Period.QuantityPerYearToQuantity(period, perYear), 9);
        }

        [Fact]
        public void TypedValueIsConvertedToTheEntrysUnit()
        {
            IUnitConverter converter = Units.DefaultUnitConverter();

            // For an entry in kg, typing "2 t" gives the typed value 2, the symbol t, the factor
            // 1000 and the value 2000 in the entry's unit.
            var result = converter.ParseUnitString("2 t", string.Empty, "kg", out double inValue, out double outValue, out string unit, out double factor);

            Assert.Equal(UnitResult.NoError, result);
            Assert.Equal((2.0, 2000.0, "t", 1000.0), (inValue, outValue, unit, factor));
            Assert.Contains(converter.DataEntryUnits("kg"), u => u.DefaultSymbol == "t");
            Assert.Contains("L", converter.GetSymbolsForUnit("Litre"));
        }

        [Fact]
        public void ConversionKeepsToOneUnitGroupAndHonoursOffsets()
        {
            IUnitConverter converter = Units.DefaultUnitConverter();

            // 100 °C must become 212 °F, so the conversion has to apply the scale offset as well
            // as the factor.
            Assert.Equal(UnitResult.NoError, converter.ConvertUnits(100, "°C", "°F", out double fahrenheit));
            Assert.Equal(212, fahrenheit, 9);
            // Mass and energy lie in different unit groups, so converting between them is refused
            // with UnitMismatch.
            Assert.Equal(UnitResult.UnitMismatch, converter.ConvertUnits(1, "kg", "MWh", out _));
            // A bare number without a unit symbol is not accepted as NoError.
            Assert.NotEqual(UnitResult.NoError, converter.ParseUnitString("12", string.Empty, "kg", out _, out _, out _, out _));
        }
    }
}

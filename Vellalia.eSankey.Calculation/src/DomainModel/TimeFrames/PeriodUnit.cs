/*
 * Period units ordered from largest to smallest, from year down to second.
 */
namespace Vellalia.eSankey.Calculation.DomainModel.TimeFrames
{
    public enum PeriodUnit
    {
        Year,
        Month,
        Week,
        Day,
        Hour,
        Minute,
        Second
    }
}

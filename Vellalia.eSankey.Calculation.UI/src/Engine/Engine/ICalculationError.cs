using System;
using Vellalia.eSankey.Calculation.DomainModel.Scenarios;
using Vellalia.eSankey.Calculation.DomainModel.TimeFrames;

namespace Vellalia.eSankey.Calculation.Engine.Engine
{
    /// <summary>
    /// One error or hint of a calculation. GUID names the kind of error (see CalculationErrors),
    /// ID the specification item it refers to and Line the line of the functions text, or -1.
    /// </summary>
    public interface ICalculationError
    {
        Guid GUID { get; }
        ScenarioId ScenarioId { get; }
        ScenarioType ScenarioType { get; }
        PeriodId PeriodId { get; }
        string ID { get; }
        ErrorLevel ErrorLevel { get; }
        int Line { get; }
        string Message { get; }
    }
}

/*
 * An immutable ICalculationError for one element. The Guid names the kind and the level gives the
 * severity, while ID and Line point into the specification. Scenario and period are not tracked,
 * so they always read null and Default.
 */
using System;
using Vellalia.eSankey.Calculation.DomainModel.Scenarios;
using Vellalia.eSankey.Calculation.DomainModel.TimeFrames;

namespace Vellalia.eSankey.Calculation.Engine.Engine
{
    /// <summary>
    /// An error raised by the engine for one element of the net.
    /// </summary>
    public class CalculationError : ICalculationError
    {
        public CalculationError(Guid guid, ErrorLevel errorLevel, string message, string id = "", int line = -1)
        {
            GUID = guid;
            ErrorLevel = errorLevel;
            Message = message;
            // A null id is stored as empty, so ID never reads null.
            ID = id ?? string.Empty;
            Line = line;
        }

        public Guid GUID { get; }
        public ScenarioId ScenarioId => null;
        public ScenarioType ScenarioType => ScenarioType.Default;
        public PeriodId PeriodId => null;
        public string ID { get; }
        public ErrorLevel ErrorLevel { get; }
        public int Line { get; }
        public string Message { get; }

        public override string ToString()
        {
            return Message;
        }
    }
}

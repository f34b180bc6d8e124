using System.Collections.Generic;
using Vellalia.eSankey.Calculation.DomainModel.Entries;
using Vellalia.eSankey.Calculation.DomainModel.EntryProperties;
using Vellalia.eSankey.Calculation.DomainModel.Properties;
using Vellalia.eSankey.Calculation.DomainModel.Scenarios;
using Vellalia.eSankey.Calculation.DomainModel.TimeFrames;
using Vellalia.eSankey.Calculation.Engine.DomainModel;

namespace Vellalia.eSankey.Calculation.Engine.Engine
{
    /// <summary>
    /// Everything one engine run reads: the contexts, the translated nets, the options, the time
    /// frame, the scenarios, properties and entries.
    /// </summary>
    public interface IInputDataCollection
    {
        ICalculationContext[] eSankeyContext { get; }
        Dictionary<CalcNetId, ICalcNet> Nets { get; }
        ICalcNet Root { get; }
        ICalculationOptions CalculationOptions { get; }
        TimeFrame TimeFrame { get; }
        ScenarioCollection Scenarios { get; }
        PropertyCollection Properties { get; }
        IEntryCollection Entries { get; }
        EntryPropertyCollection EntryProperties { get; }
    }
}

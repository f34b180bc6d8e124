/*
 * Outcome of an evaluation: success and error flags, the number of failing processes, messages
 * keyed by ProcessId, joined errors, and a unit mismatch flag.
 */
using System.Collections.Generic;
using Vellalia.eSankey.Calculation.DomainModel.Processes;

namespace Vellalia.eSankey.Calculation.UI.Calculation
{
  public interface IEvaluatedCalculationResult
  {
    bool EvaluationSucceeded { get; }
    bool HasCalculationErrors { get; }
    int ProcessesWithErrors { get; }
    IReadOnlyDictionary<ProcessId, string> MessagesPerProcess { get; }
    string AllErrors { get; }
    bool UnitTypeMismatchOccured { get; }
  }
}

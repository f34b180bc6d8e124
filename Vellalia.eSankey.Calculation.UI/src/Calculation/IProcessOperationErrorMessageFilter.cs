/*
 * Reduces calculation errors to one message string, depending on the node type and whether not all
 * flows were calculated.
 */
using System.Collections.Generic;
using Vellalia.eSankey.Calculation.Engine.Engine;

namespace Vellalia.eSankey.Calculation.UI.Calculation
{
  public interface IProcessOperationErrorMessageFilter
  {
    string Filter(bool failedToCalculateAllFlowsEventOccured, NodeType nodeType, IEnumerable<ICalculationError> errors);
  }
}

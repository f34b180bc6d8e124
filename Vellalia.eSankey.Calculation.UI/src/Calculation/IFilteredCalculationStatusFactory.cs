/*
 * Wraps a status into a filtered one, given the node type and whether the failure to calculate all
 * flows occurred.
 */
using Vellalia.eSankey.Calculation.Engine.Engine;

namespace Vellalia.eSankey.Calculation.UI.Calculation
{
  internal interface IFilteredCalculationStatusFactory
  {
    IFilteredCalculationStatus Create(ICalculationStatus calculationStatus, NodeType nodeType, bool failedToCalculateAllFlowsEventOccured);
  }
}

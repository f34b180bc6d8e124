/*
 * Creates filtered calculation statuses, passing the injected error message filter along with each
 * status, its node type and the flag telling whether an event about failing to calculate all flows
 * occurred.
 */
using Vellalia.eSankey.Calculation.Engine.DomainModel;
using Vellalia.eSankey.Calculation.Engine.Engine;

namespace Vellalia.eSankey.Calculation.UI.Calculation
{
    [Core.IoC]
    internal class FilteredCalculationStatusFactory : IFilteredCalculationStatusFactory
    {
        private readonly IProcessOperationErrorMessageFilter m_Filter;

        public FilteredCalculationStatusFactory(IProcessOperationErrorMessageFilter filter)
        {
            m_Filter = filter;
        }

        public IFilteredCalculationStatus Create(
            ICalculationStatus calculationStatus, NodeType nodeType, bool failedToCalculateAllFlowsEventOccured)
            => new FilteredCalculationStatus(m_Filter, calculationStatus, nodeType, failedToCalculateAllFlowsEventOccured);
    }
}

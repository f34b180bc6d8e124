using System.Collections.Generic;
using System.Linq;
using Ixvivex.DomainModel;
using Vellalia.Umberto.Common;
using Vellalia.Umberto.Material;

namespace Vellalia.Umberto.MaterialFlowNetwork
{
    /// <summary>
    /// MFCA allocation: the outputs of material type bear the transition's expenses in proportion
    /// to their quantities; the waste management costs are borne by the material losses among them
    /// alone. Emissions bear no expenses.
    /// </summary>
    internal class AllocationWrapper : IAllocationWrapper
    {
        private readonly IList<ITransitionStandardVariable> m_ExpenseBearingVariables;

        public AllocationWrapper(ITransitionSpecification specification)
        {
            m_ExpenseBearingVariables = specification.Variables
                                                     .Where(v => v.IsOutput && v.MaterialType == MaterialType.Material)
                                                     .ToList();
        }

        /// <summary>
        /// A variable that bears no expenses changes no share.
        /// </summary>
        public void UpdateExpenseAllocations(ITransitionStandardVariable variable, InventoryAssessmentType assessmentType, IConversation conversation, AllocationUpdateType updateType)
        {
            if (!m_ExpenseBearingVariables.Contains(variable))
                return;

            double totalQuantity = m_ExpenseBearingVariables.Sum(v => v.Quantity);
            double lossQuantity = m_ExpenseBearingVariables.Where(IsMaterialLoss).Sum(v => v.Quantity);

            foreach (TransitionStandardVariable expenseBearingVariable in m_ExpenseBearingVariables)
            {
                expenseBearingVariable.ExpenseAllocation = totalQuantity > 0 ? expenseBearingVariable.Quantity / totalQuantity : 0;
                expenseBearingVariable.WasteManagementExpenseAllocation = lossQuantity > 0 && IsMaterialLoss(expenseBearingVariable)
                                                                              ? expenseBearingVariable.Quantity / lossQuantity
                                                                              : 0;
                conversation.SaveInstance(expenseBearingVariable);
            }
        }

        private static bool IsMaterialLoss(ITransitionStandardVariable variable)
        {
            return variable.Material.Group != null && variable.Material.Group.IsMaterialLossGroup;
        }
    }
}

/*
 * Stores one material input or output of a transition, together with the two expense shares the
 * allocation wrapper computes for it. Every setter follows the same order: it raises the changing
 * event, which opens the auto conversation; it keeps the old value and assigns the new one; then
 * it raises the changed event with both values, which records the undo action and ends the
 * conversation.
 */
using Ixvivex.DomainModel;
using Ixvivex.DomainModel.Default;
using Vellalia.Umberto.Material;

namespace Vellalia.Umberto.MaterialFlowNetwork
{
    [DomainType(BundleConstants.DomainTypes.TransitionStandardVariable, BundleConstants.Bundles.MaterialFlowNetwork, typeof(ITransitionStandardVariable), typeof(TransitionStandardVariable), Name = "Transition Standard Variable")]
    public class TransitionStandardVariable : UndoableDomainBase, ITransitionStandardVariable
    {
        private ITransitionSpecification m_Specification;
        private IMaterial m_Material;
        private MaterialType m_MaterialType;
        private bool m_IsOutput;
        private double m_Quantity;
        private double m_ExpenseAllocation;
        private double m_WasteManagementExpenseAllocation;

        public ITransitionSpecification Specification
        {
            get { return m_Specification; }
            set
            {
                // The name given must match the property's own name, since undo and redo look the
                // property up by that string to set the old value back.
                RaisePropertyChanging("Specification", m_Specification, value);
                ITransitionSpecification oldValue = m_Specification;
                m_Specification = value;
                RaisePropertyChanged("Specification", oldValue, value);
            }
        }

        public IMaterial Material
        {
            get { return m_Material; }
            set
            {
                RaisePropertyChanging("Material", m_Material, value);
                IMaterial oldValue = m_Material;
                m_Material = value;
                RaisePropertyChanged("Material", oldValue, value);
            }
        }

        public MaterialType MaterialType
        {
            get { return m_MaterialType; }
            set
            {
                // Nothing here copies the material's type into this field; the allocation wrapper
                // picks the expense bearers by this value, not by the material's.
                RaisePropertyChanging("MaterialType", m_MaterialType, value);
                MaterialType oldValue = m_MaterialType;
                m_MaterialType = value;
                RaisePropertyChanged("MaterialType", oldValue, value);
            }
        }

        public bool IsOutput
        {
            get { return m_IsOutput; }
            set
            {
                RaisePropertyChanging("IsOutput", m_IsOutput, value);
                bool oldValue = m_IsOutput;
                m_IsOutput = value;
                RaisePropertyChanged("IsOutput", oldValue, value);
            }
        }

        public double Quantity
        {
            get { return m_Quantity; }
            set
            {
                // Setting a quantity does not recompute the shares; UpdateExpenseAllocations must
                // be called for them to follow.
                RaisePropertyChanging("Quantity", m_Quantity, value);
                double oldValue = m_Quantity;
                m_Quantity = value;
                RaisePropertyChanged("Quantity", oldValue, value);
            }
        }

        public double ExpenseAllocation
        {
            get { return m_ExpenseAllocation; }
            // Internal so that the allocation wrapper writes it; for outputs of 30 and 70 it sets
            // 0.3 and 0.7.
            internal set
            {
                RaisePropertyChanging("ExpenseAllocation", m_ExpenseAllocation, value);
                double oldValue = m_ExpenseAllocation;
                m_ExpenseAllocation = value;
                RaisePropertyChanged("ExpenseAllocation", oldValue, value);
            }
        }

        public double WasteManagementExpenseAllocation
        {
            get { return m_WasteManagementExpenseAllocation; }
            internal set
            {
                // Zero for every output that is not a material loss, and zero for all outputs when
                // the losses total zero.
                RaisePropertyChanging("WasteManagementExpenseAllocation", m_WasteManagementExpenseAllocation, value);
                double oldValue = m_WasteManagementExpenseAllocation;
                m_WasteManagementExpenseAllocation = value;
                RaisePropertyChanged("WasteManagementExpenseAllocation", oldValue, value);
            }
        }
    }
}

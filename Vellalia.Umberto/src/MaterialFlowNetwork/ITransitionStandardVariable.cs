using Ixvivex.DomainModel.Default;
using Vellalia.Umberto.Material;

namespace Vellalia.Umberto.MaterialFlowNetwork
{
    /// <summary>
    /// An input or output of a material in a transition specification.
    /// </summary>
    public interface ITransitionStandardVariable : IDomainBase
    {
        ITransitionSpecification Specification { get; set; }

        IMaterial Material { get; set; }

        /// <summary>
        /// Kept equal to the material's type.
        /// </summary>
        MaterialType MaterialType { get; set; }

        bool IsOutput { get; set; }

        double Quantity { get; set; }

        /// <summary>
        /// The share of the transition's material, energy and system costs this output bears.
        /// </summary>
        double ExpenseAllocation { get; }

        /// <summary>
        /// The share of the transition's waste management costs this output bears; only material
        /// losses bear them.
        /// </summary>
        double WasteManagementExpenseAllocation { get; }
    }
}

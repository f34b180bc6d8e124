/*
 * Domain operations on a process specification: resetting it, switching it between user-defined
 * and unspecified, and adding input or output variables and parameters.
 */
using Vellalia.eSankey.Calculation.DomainModel.Arrows;
using Vellalia.eSankey.Calculation.DomainModel.Entries;
using Vellalia.eSankey.Calculation.DomainModel.ProcessSpecifications.Items;
using Vellalia.eSankey.Calculation.DomainModel.Scenarios;

namespace Vellalia.eSankey.Calculation.DomainModel.ProcessSpecifications
{
    public interface ISpecifyProcessDomainService
    {
        void ResetSpecification(IProcessSpecification processSpecification);
        void ConvertToUserDefined(IProcessSpecification specification);
        void ConvertToUnspecified(IProcessSpecification specification);

        /// <summary>
        /// Link variables tie an item id to an entry and an arrow, and the expression variants also
        /// take an expression string; each method returns the InOutItem it creates.
        /// </summary>
        InOutItem AddInputLinkVariable(IProcessSpecification specification, string id, EntryId entryId, ArrowId arrowId);
        InOutItem AddOutputLinkVariable(IProcessSpecification specification, string id, EntryId entryId, ArrowId arrowId);
        InOutItem AddInputExpressionVariable(IProcessSpecification specification, string id, EntryId entryId, ArrowId arrowId, string expression);
        InOutItem AddOutputExpressionVariable(IProcessSpecification specification, string id, EntryId entryId, ArrowId arrowId, string expression);

        /// <summary>
        /// Only the id and the value are required; name, unit and description default to null.
        /// </summary>
        ParameterItem AddParameter(IProcessSpecification specification, string id, double value, string name = null, string unit = null, string description = null);
    }
}

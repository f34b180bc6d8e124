/*
 * Bundles the convertor, builder and validator that handle one kind of process operation, under
 * that operation's id.
 */
namespace Vellalia.eSankey.Calculation.DomainModel.ProcessOperations.Operations
{
    internal interface IProcessOperationExtension
    {
        ProcessOperationId Id { get; }
        IConvertProcessOperationToSpecification Convertor { get; }
        IProcessOperationBuilder Builder { get; }
        ProcessOperationValidator Validator { get; }
    }
}

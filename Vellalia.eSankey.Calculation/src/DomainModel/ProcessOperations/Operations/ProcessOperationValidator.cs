/*
 * Checks whether one operation type can be applied to a process in a given direction.
 */
namespace Vellalia.eSankey.Calculation.DomainModel.ProcessOperations.Operations
{
	internal abstract class ProcessOperationValidator
	{
		public abstract ValidationResult Validate(ProcessInfo processInfo, SpecificationDirection direction);
	}
}

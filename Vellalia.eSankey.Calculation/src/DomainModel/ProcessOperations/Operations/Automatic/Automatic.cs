/*
 * Process operation that holds only a process id and a direction, and always takes its operation
 * id from this namespace's Operation.Id; it is serialized as a data contract.
 */
using System.Reflection;
using System.Runtime.Serialization;
using Vellalia.eSankey.Calculation.DomainModel.Processes;

namespace Vellalia.eSankey.Calculation.DomainModel.ProcessOperations.Operations.Automatic
{
	[DataContract(Namespace = "")]
	[Obfuscation(Exclude = true, Feature = "renaming", ApplyToMembers = true)]
	public class Automatic : ProcessOperation
    {
		public Automatic(ProcessId processId, SpecificationDirection direction) : base(Operation.Id, processId, direction)
		{
		}
    }
}

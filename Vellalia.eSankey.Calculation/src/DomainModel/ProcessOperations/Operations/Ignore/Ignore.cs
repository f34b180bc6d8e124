/*
 * Process operation that holds only a process id and a direction and always takes this namespace's
 * Operation.Id; it is serialized as a data contract.
 */
using System.Reflection;
using System.Runtime.Serialization;
using Vellalia.eSankey.Calculation.DomainModel.Processes;

namespace Vellalia.eSankey.Calculation.DomainModel.ProcessOperations.Operations.Ignore
{
	[DataContract(Namespace = "")]
	[Obfuscation(Exclude = true, Feature = "renaming", ApplyToMembers = true)]
	public class Ignore : ProcessOperation
    {
		public Ignore(ProcessId processId, SpecificationDirection direction) : base(Operation.Id, processId, direction)
		{
		}
    }
}

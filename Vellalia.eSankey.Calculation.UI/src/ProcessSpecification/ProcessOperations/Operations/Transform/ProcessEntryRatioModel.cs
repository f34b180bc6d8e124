/*
 * Holds one Transform row: the ratio, the selected entry, the owning model id and the process it
 * applies to. Ratio and Entry both start null.
 */
using Vellalia.Core;
using Vellalia.eSankey.Calculation.DomainModel.Entries;
using Vellalia.eSankey.Calculation.DomainModel.Processes;
using Vellalia.eSankey.Calculation.UI.Advanced.Wpf;

namespace Vellalia.eSankey.Calculation.UI.ProcessSpecification.ProcessOperations.Operations.Transform
{
	internal class ProcessEntryRatioModel : IProcessRatioModel
	{
		public ProcessEntryRatioModel(ModelId modelId, ProcessModel process)
		{
			ModelId = modelId;
			Process = process;
		}

		public double? Ratio { get; set; }

		public IEntry Entry { get; set; }

		public ModelId ModelId { get; }

		public ProcessModel Process { get; }
	}
}

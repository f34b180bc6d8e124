/*
 * Holds the ratio assigned to one connected process in a Split operation. The ratio stays null
 * until a value is set.
 */
using Vellalia.Core;
using Vellalia.eSankey.Calculation.DomainModel.Entries;
using Vellalia.eSankey.Calculation.DomainModel.Processes;
using Vellalia.eSankey.Calculation.UI.Advanced.Wpf;

namespace Vellalia.eSankey.Calculation.UI.ProcessSpecification.ProcessOperations.Operations.Split
{
	internal class ProcessRatioModel : IProcessRatioModel
	{
		public ProcessRatioModel(ProcessModel process)
		{
			Process = process;
		}

		public double? Ratio { get; set; }

		public ProcessModel Process { get; }
	}
}

/*
 * Serves as the base for the operation models the builders produce. It keeps the configuration and
 * direction it was built for and exposes the model and process ids from the configuration's
 * process info. Derived classes report which arrows their calculation changes.
 */
using System.Collections.Generic;
using Vellalia.eSankey.Calculation.DomainModel;
using Vellalia.eSankey.Calculation.DomainModel.Arrows;
using Vellalia.eSankey.Calculation.DomainModel.ProcessOperations;
using Vellalia.eSankey.Calculation.DomainModel.Processes;

namespace Vellalia.eSankey.Calculation.UI.ProcessSpecification.ProcessOperations
{
    public abstract class ProcessOperationModel
    {
        internal abstract IEnumerable<ArrowId> GetArrowIdsAffectedByCalculation();

        protected ProcessOperationModel(ProcessOperationConfiguration configuration, SpecificationDirection direction)
        {
            Configuration = configuration;
            Direction = direction;
        }

        /// <summary>
        /// Kept private; only its process info is read, through ModelId and ProcessId.
        /// </summary>
        private ProcessOperationConfiguration Configuration { get; }
        public SpecificationDirection Direction { get; }

        public ModelId ModelId => this.Configuration.ProcessInfo.ModelId;
        public ProcessId ProcessId => this.Configuration.ProcessInfo.ProcessId;
    }
}

/*
 * Split operation model that pairs each neighbouring process with its connecting arrow and holds
 * one ratio model per process.
 */
using System.Collections.Generic;
using System.Linq;
using Vellalia.eSankey.Calculation.DomainModel.Arrows;
using Vellalia.eSankey.Calculation.DomainModel.ProcessOperations;

namespace Vellalia.eSankey.Calculation.UI.ProcessSpecification.ProcessOperations.Operations.Split
{
    internal class SplitModel : ProcessOperationModel
    {
        private readonly IDictionary<ProcessModel, ArrowId> m_Processes;

        public SplitModel(ProcessOperationConfiguration configuration, IDictionary<ProcessModel, ArrowId> processes, IEnumerable<ProcessRatioModel> ratioModels, SpecificationDirection direction)
            : base(configuration, direction)
        {
            m_Processes = processes;
            RatioModels = ratioModels;
        }

        public IEnumerable<ProcessRatioModel> RatioModels { get; }

        internal override IEnumerable<ArrowId> GetArrowIdsAffectedByCalculation()
        {
            var affectedArrowIds = new HashSet<ArrowId>();

            // Matching goes by process Id rather than by ProcessModel key; two keys with the same
            // Id make ToDictionary throw.
            var arrowIdsByProcessIds = m_Processes.ToDictionary(kvp => kvp.Key.Id, kvp => kvp.Value);
            foreach (var processRatioModel in RatioModels)
            {
                if (processRatioModel.Ratio.HasValue)
                {
                    // A ratio of zero counts, while a missing or negative ratio and a process with
                    // no arrow are skipped. For example, ratios {A: 0.6, B: null, C: -1} with
                    // arrows a, b, c give {a}. The HashSet keeps each arrow once.
                    if ((processRatioModel.Ratio.Value >= 0) && arrowIdsByProcessIds.TryGetValue(processRatioModel.Process.Id, out var arrowId))
                    {
                        affectedArrowIds.Add(arrowId);
                    }
                }
            }
            return affectedArrowIds;
        }
    }
}

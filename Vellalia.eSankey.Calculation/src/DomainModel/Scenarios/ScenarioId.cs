/*
 * Typed identifier wrapping a Guid for Scenario, built on AggregateId.
 */
using System;

namespace Vellalia.eSankey.Calculation.DomainModel.Scenarios
{
    public class ScenarioId : AggregateId
    {
        public ScenarioId(Guid id)
            : base(id)
        {
        }
    }
}

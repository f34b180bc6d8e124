/*
 * Contract for loading those arrows of one model that match a given set of arrow ids.
 */
using System.Collections.Generic;
using Vellalia.eSankey.Calculation.DomainModel.Arrows;

namespace Vellalia.eSankey.Calculation.DomainModel.Arrows
{
    public interface IArrowRepository
    {
        IEnumerable<Arrow> GetArrows(ModelId modelId, IEnumerable<ArrowId> arrowIds);
    }
}

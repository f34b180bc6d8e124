/*
 * Contract for objects that rewrite the Guid ids they hold, using a mapping from old ids to new
 * ids.
 */
using System;
using System.Collections.Generic;

namespace Vellalia.eSankey.Calculation.DomainModel
{
    public interface IIdRelocatable
    {
        void RelocateToMappedId(IDictionary<Guid, Guid> idMapping);
    }
}

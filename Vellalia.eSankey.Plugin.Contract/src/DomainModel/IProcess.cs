/*
 * A process with a Name and a separate Key, linked to its neighbours through incoming and outgoing
 * arrow ids and stock ids.
 */
using System.Collections.Generic;

namespace Vellalia.eSankey.Plugin.Contract.DomainModel
{
    public interface IProcess
    {
        ProcessId Id { get; }

        string Name { get; }

        string Key { get; }

        IEnumerable<ArrowId> IncomingArrows { get; }

        IEnumerable<ArrowId> OutgoingArrows { get; }

        IEnumerable<StockId> IncomingStocks { get; }

        IEnumerable<StockId> OutgoingStocks { get; }
    }
}

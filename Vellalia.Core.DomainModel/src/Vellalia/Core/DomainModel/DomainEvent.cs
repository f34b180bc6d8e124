/*
 * Base type for domain events; each instance stamps its local creation time.
 */
using System;

namespace Vellalia.Core.DomainModel
{
    public abstract class DomainEvent
    {
        public DateTime TimeStamp { get; } = DateTime.Now;
    }
}

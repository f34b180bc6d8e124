using System;

namespace Ixvivex.Core.Runtime.Filters
{
    /// <summary>Implements a logical NOT filter.</summary>
	public sealed class LogicalNot<T> : CompositeFilter<T> 
    {
        /// <summary>Determines whether the filter meets certain criteria.</summary>
        /// <param name="obj">The object to check.</param>
        /// <returns>True if the filter meets the criteria, False otherwise.</returns>
        public override bool MeetsCriteria(T obj)
        {
            // Exactly one child filter is required; an empty or over-full set fails at evaluation
            // time rather than when filters are added.
            if (Filters.Count < 1)
            {
                throw new InvalidOperationException("The number of negated filters must be 1. Please add a filter to negate first.");
            }
            if (Filters.Count > 1)
            {
                throw new InvalidOperationException("The number of negated filters must be 1. You added to many filters.");
            }
			// The child's answer is inverted, so whatever the child throws also propagates from
			// here.
			return !Filters[0].MeetsCriteria(obj);
		}
	}
}

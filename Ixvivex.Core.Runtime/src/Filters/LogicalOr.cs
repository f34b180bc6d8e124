using System;

namespace Ixvivex.Core.Runtime.Filters
{
    /// <summary>Implements a logical OR filter.</summary>
	public sealed class LogicalOr<T> : CompositeFilter<T>
    {
        /// <summary>Determines whether the filter meets certain criteria.</summary>
        /// <param name="obj">The object to check.</param>
        /// <returns>True if the filter meets the criteria, False otherwise.</returns>
        public override bool MeetsCriteria(T obj)
        {
            // An OR with no children throws instead of returning false, so an empty composite is
            // treated as a configuration error.
            if (Filters.Count == 0)
            {
                throw new InvalidOperationException("No components for this composite filter defined.");
            }
            Boolean returnValue = false;

            foreach (var filter in Filters)
            {
                // Children are tried in order and evaluation stops at the first match, so later
                // children never run once one matches.
                returnValue |= filter.MeetsCriteria(obj);
                if (returnValue)
                {
                    return true;
                }
            }
			// Reached only when every child returned false.
			return returnValue;
		}
	}
}

/*
 * Validates a collection of domain objects and returns consistency results. The context array is
 * params, so callers may pass none.
 */
namespace Ixvivex.DomainModel
{
	using System.Collections;
	using System.Collections.Generic;

	using Ixvivex.Core.Runtime;

	/// <summary>
	/// Represents a service for checking domain model consitency.
	/// </summary>
	public interface IDomainModelConsistencyValidationService
	{
		IEnumerable<ConsistencyValidationResult> ValidateModel(IEnumerable domainObjects, params DomainModelConsistencyValidationContext[] context);
		/// <summary>
		/// Overload that also takes an ILog for the validation to write to.
		/// </summary>
		IEnumerable<ConsistencyValidationResult> ValidateModel(IEnumerable domainObjects, ILog log, params DomainModelConsistencyValidationContext[] context);
	}
}

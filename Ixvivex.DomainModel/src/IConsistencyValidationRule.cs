namespace Ixvivex.DomainModel
{
	using System.Collections.Generic;

	using Ixvivex.Core.Runtime;

	/// <summary>
	/// Represents consistency validation rule to be used by the <c>DomainModelConsistencyValidationService</c>.
	/// </summary>
	public interface IConsistencyValidationRule
	{
    /// <summary>
    /// Position of this rule among the rules the validation service runs.
    /// </summary>
    int OrderIndex { get; }

    /// <summary>
    /// Lets the rule decline a target before Execute is called on it.
    /// </summary>
    bool CanExecute(object target, params DomainModelConsistencyValidationContext[] context);

		IEnumerable<ConsistencyValidationResult> Execute(ILog log, object target, params DomainModelConsistencyValidationContext[] context);
  }
}

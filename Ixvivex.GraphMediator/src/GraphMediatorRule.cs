using System.Collections.Generic;
using Ixvivex.Core.Runtime;
using Ixvivex.Core.Runtime.Parameterization;
using Ixvivex.GraphMediator.Resources;
using Ixvivex.Rules;

namespace Ixvivex.GraphMediator
{
    /// <summary>
    /// Base implementation of a rule for the GraphMediator.
    /// </summary>
    public abstract class GraphMediatorRule : IRule
    {
        /// <summary>
        /// Gets or sets a value indicating if the rule allows
        /// the creation of an inconsitent state within the net.
        /// Example how to create an inconsistent state: A port
        ///  that allows only one connection allows an additional
        /// connection and breaks the existing connection.
        /// </summary>
        public bool AllowInconsistentState { get; protected set; }

        /// <summary>
        /// Gets called the rule within the passed rule execution context.
        /// </summary>
        /// <param name="target">The rule target, that is similar to the
        /// target of a <see cref="Ixvivex.Rules.IRuleEngine.CheckRulesForTarget"/> call.</param>
        /// <param name="context">The parameterization.</param>
        /// <returns>
        /// Returns the rule execution result holding information about
        /// the success of the check. See <see cref="RuleExecutionResult.Success"/> if
        /// the rule check succeeded, otherwise see <see cref="RuleExecutionResult.Failed"/>.
        /// </returns>
        public abstract IRuleExecutionResult CheckCondition(object target, IDictionary<string, IParameter> context);

        /// <summary>
        /// Gets called to execute the rule within the current
        /// rule context.
        /// </summary>
        /// <param name="target">The rule target, that is similar to the
        /// target of a <see cref="Ixvivex.Rules.IRuleEngine.CheckRulesForTarget"/> call.</param>
        /// <param name="context">The parameterization.</param>
        /// <returns>
        /// Returns a rule execution result <see cref="RuleExecutionResult.Success"/> of the
        /// executed rule, otherwise, if faild, a rule execution result
        /// <see cref="RuleExecutionResult.Failed"/> is returned.
        /// </returns>
        public abstract IRuleExecutionResult ExecuteAction(object target, IDictionary<string, IParameter> context);

        /// <summary>
        /// Gets an unique rule identifier.
        /// </summary>
        public abstract string Id { get; }

        /// <summary>
        /// Gets the rules target type, if any. Should be null, if the
        /// rule action should be applied generically to the rule target.
        /// </summary>
        public abstract System.Type TargetType { get; }

        /// <summary>
        /// Validates the context for the correct parameterization that is required for a rule.
        /// </summary>
        /// <param name="context">The rule context.</param>
        /// <returns>
        /// Returns the rule execution result. If the context is valid, the rule execution
        /// result is true, otherwise the rule execution result is fales, with the rule
        /// execution result message what's wrong with the context.
        /// </returns>
        protected virtual IRuleExecutionResult ValidateContext(IDictionary<string, IParameter> context)
        {
            // A null context fails as a result rather than throwing, so a rule check reports it
            // like any other rejected condition.
            if (context == null)
            {
                return new RuleExecutionResult(false, Messages.GraphMediatorRuleValidateContextIsNull);
            }

            // Only the presence of the graph net parameter is checked here; subclasses that need
            // more parameters add their own checks after calling this base method.
            IGraphNet graphNet;
            if (!context.TryGetValueForParameter(GraphMediatorConstants.GraphNetParameter, out graphNet))
            {
                // The message names the missing parameter so the failed result tells the caller
                // which key was absent.
                return GetMissingParameterRuleExecutionResult(GraphMediatorConstants.GraphNetParameter);
            }

            // Success here means only that the context is usable, not that the rule's condition
            // holds.
            return RuleExecutionResult.Success;
        }

        /// <summary>
        /// Gets the missing parameter rule execution result.
        /// </summary>
        /// <param name="parameter">The parameter.</param>
        /// <returns>
        /// Returns a rule execution result, that indicates that the
        /// passed pararmeter is missing within the context.
        /// </returns>
        protected static IRuleExecutionResult GetMissingParameterRuleExecutionResult(string parameter)
        {
            // The parameter name is formatted into the localized message; a format string without
            // a placeholder would drop it from the text.
            return new RuleExecutionResult(false, string.Format(Messages.GraphMediatorRuleMissingParameterFMT, parameter));
        }
    }
}

/*
 * Base for execution strategies. It holds the check-only flag that each strategy reads to decide
 * whether actions run after the conditions are checked.
 */
using System.Collections.Generic;
using Ixvivex.Core.Runtime.Parameterization;

namespace Ixvivex.Rules
{
    public abstract class RuleExecutionStrategy : IRuleExecutionStrategy
    {
        private readonly bool m_CheckOnly;

        /// <summary>
        /// This constructor leaves CheckOnly false.
        /// </summary>
        protected RuleExecutionStrategy() {}

        protected RuleExecutionStrategy(bool checkOnly)
        {
            m_CheckOnly = checkOnly;
        }

        public abstract IRuleExecutionResult Execute(
            IEnumerable<IRule> rules,
            object target,
            IDictionary<string, IParameter> context);

        protected bool CheckOnly
        {
            get
            {
                return m_CheckOnly;
            }
        }
    }
}

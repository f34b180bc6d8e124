/*
 * Typed base for rules. It casts the untyped target to T and hands it to the subclass's
 * DoCheckCondition or DoExecuteAction. TargetType reports T, and the id is fixed at construction.
 * When a rule allows inconsistent state, its condition is skipped for transaction-aware targets
 * whose transaction is in progress, and success is reported instead.
 */
using System;
using System.Collections.Generic;
using Ixvivex.Core.Runtime;
using Ixvivex.Core.Runtime.Parameterization;
using Ixvivex.Rules.Transaction;

namespace Ixvivex.Rules
{
    public abstract class Rule<T> : IRule
    {
        private readonly bool m_AllowInconsistentState;
        private readonly string m_Id;

        protected Rule(string id, bool allowInconsistentState)
        {
            m_Id = id;
            m_AllowInconsistentState = allowInconsistentState;
        }

        /// <summary>
        /// Rules built this way always run their condition, whatever the transaction state.
        /// </summary>
        protected Rule(string id) : this(id, allowInconsistentState: false) {}

        public Type TargetType
        {
            get { return typeof(T); }
        }

        public bool AllowInconsistentState
        {
            get { return m_AllowInconsistentState; }
        }

        #region IConditionAction implementation
        public IRuleExecutionResult CheckCondition(object target, IDictionary<string, IParameter> context)
        {
            if (m_AllowInconsistentState) 
            {
                var transactionAware = target as ITransactionAware;
                // For example, after Start and before Commit or RollBack on a Transaction,
                // IsInConsistentState is false, so this returns success without calling
                // DoCheckCondition.
                if(transactionAware != null && transactionAware.Transaction.IsInConsistentState() == false) 
                {
                    return RuleExecutionResult.Success;
                }
            }

            // A non-null target that is not a T makes this cast throw an InvalidCastException.
            return DoCheckCondition((T) target, context);
        }

        public IRuleExecutionResult ExecuteAction(object target, IDictionary<string, IParameter> context)
        {
            // No transaction check applies here, so the action runs in any transaction state.
            T typedTarget = (T)target;
            return DoExecuteAction(typedTarget, context);
        }
        #endregion

        protected abstract IRuleExecutionResult DoCheckCondition(T target, IDictionary<string, IParameter> context);
        protected abstract IRuleExecutionResult DoExecuteAction(T target, IDictionary<string, IParameter> context);

        #region IRuntimePart implementation
        public string Id
        {
            get { return m_Id; }
        }

        #endregion
    }
}

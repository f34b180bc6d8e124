/*
 * Checks how many elements the default variable holds against a CountMode, using the threshold
 * Count in some modes. GetInstanceCount does the counting: it reads ICollection.Count directly, or
 * walks an IEnumerable up to a limit chosen per mode so the walk stops once the answer is known.
 * Anything that is not enumerable throws ExpressionEvaluationException.
 */
using System.Collections;
using Ixvivex.Core.Runtime.Expressions;
namespace Ixvivex.Core.Runtime.Internal.Expressions.Operators {
	internal sealed class CountExpression : Expression {
        private CountMode m_CountMode;
        /// <summary>
        /// Threshold used only by the Fixed, FixedOrMore and FixedOrLess modes.
        /// </summary>
        private int m_Count;
		public CountExpression() {
		}
		private CountExpression(CountMode countMode, int count) {
            m_CountMode = countMode;
            m_Count = count;
		}
		protected override IExpression CreateInstance() {
            return new CountExpression(m_CountMode, m_Count);
		}
        public CountMode CountMode {
            get {
                return m_CountMode;
            }
            set {
                m_CountMode = value;
            }
        }
        public int Count {
            get {
                return m_Count;
            }
            set {
                m_Count = value;
            }
        }
        protected override IEvaluationResult EvaluateCore(IEvaluationContext context) {
            switch (CountMode) {
                case CountMode.Any:
                    // The count is discarded; the call only makes a null or non-enumerable default
                    // variable throw instead of returning True.
                    GetInstanceCount(context.DefaultVariable, 1);
                    return EvaluationResult.True;
                case CountMode.Zero:
                    if (GetInstanceCount(context.DefaultVariable, 1) != 0) {
                        return EvaluationResult.False;
                    }
                    return EvaluationResult.True;
                case CountMode.ZeroOrOne:
                    // Two non-null items are enough to know the answer, so the walk stops there;
                    // for example, a sequence of 5 items stops at 2 and gives False.
                    if (GetInstanceCount(context.DefaultVariable, 2) >= 2) {
                        return EvaluationResult.False;
                    }
                    return EvaluationResult.True;
                case CountMode.OneOrMore:
                    if (GetInstanceCount(context.DefaultVariable, 2) < 1) {
                        return EvaluationResult.False;
                    }
                    return EvaluationResult.True;
                case CountMode.Fixed:
                    // No limit is passed, so the whole sequence is walked, since an exact match
                    // needs the full count.
                    if (GetInstanceCount(context.DefaultVariable, null) != m_Count) {
                        return EvaluationResult.False;
                    }
                    return EvaluationResult.True;
                case CountMode.FixedOrMore:
                    if (GetInstanceCount(context.DefaultVariable, m_Count) < m_Count) {
                        return EvaluationResult.False;
                    }
                    return EvaluationResult.True;
                case CountMode.FixedOrLess:
                    // One item past the threshold is enough to fail: with Count 3 the walk stops
                    // at 4, and 4 > 3 gives False, while 3 items give True.
                    if (GetInstanceCount(context.DefaultVariable, m_Count + 1) > m_Count) {
                        return EvaluationResult.False;
                    }
                    return EvaluationResult.True;
            }
            throw new ExpressionEvaluationException(
            "Cannot evaluate expression (no valid count mode was set).");
        }
        /// <summary>
        /// Returns ICollection.Count, which includes null elements. For other sequences it counts
        /// only non-null items and returns early once that count reaches maximumNumberToCheck. Null
        /// items advance the enumerator but never the count, so they never trigger the early stop.
        /// </summary>
        private static int GetInstanceCount(object instance, int? maximumNumberToCheck) {
            ICollection instanceAsCollection = instance as ICollection;
            if(instanceAsCollection != null) {
                return instanceAsCollection.Count;
            }
            IEnumerable instanceAsEnumerable = instance as IEnumerable;
            if(instanceAsEnumerable != null) {
                int result = 0;
                foreach (object item in instanceAsEnumerable) {
                    if (item != null) {
                        result++;
                    }
                    if (maximumNumberToCheck.HasValue && result >= maximumNumberToCheck.Value) {
                        return result;
                    }
                }
                return result;
            }
            throw new ExpressionEvaluationException(
            "Cannot evaluate expression (object instance under inspection is not enumerable).");
        }
        public override void CollectExpressionInfo(ExpressionInformation info) {
            info.MarkDefaultVariableAccessed();
        }
	}
}

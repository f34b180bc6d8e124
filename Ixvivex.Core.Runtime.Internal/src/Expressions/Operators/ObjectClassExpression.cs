/*
 * Checks whether the runtime type of the default variable can be assigned to the type named by
 * Value. The name is resolved through an ITypeResolver, which is DefaultTypeResolver unless one is
 * supplied, and the result is cached. Value must be non-empty before evaluation, and a null
 * default variable gives False.
 */
using System;
using Ixvivex.Core.Runtime.Expressions;
namespace Ixvivex.Core.Runtime.Internal.Expressions.Operators {
	/// <summary>
	/// Converts steady state expression <code> &lt;objectClass> </code> sub elements
	/// </summary>
	internal sealed class ObjectClassExpression : Expression {
		private readonly ITypeResolver m_TypeResolver;
		/// <summary>
		/// Set on the first evaluation and kept afterwards even if Value changes; clones receive it
		/// and skip resolution.
		/// </summary>
		private Type m_CachedType;
		private string m_Value;
		public ObjectClassExpression() : this(new DefaultTypeResolver()) {
		}
		private ObjectClassExpression(ITypeResolver typeResolver, Type cachedType, string value) {
			m_TypeResolver = typeResolver;
			m_CachedType = cachedType;
			m_Value = value;
		}
		public ObjectClassExpression(ITypeResolver typeResolver) {
			if (typeResolver == null) {
				throw new ArgumentNullException("typeResolver");
			}
			m_TypeResolver = typeResolver;
		}
		/// <summary>
		/// Only a null cache leads to Resolve; otherwise the argument is ignored.
		/// </summary>
		private Type ResolveType(string type) {
			if (null == m_CachedType) {
				m_CachedType = m_TypeResolver.Resolve(type);
			}
			return m_CachedType;
		}
		public string Value {
			get {
				return m_Value;
			}
			set {
				if (value == null) {
					throw new ArgumentNullException("value");
				}
				if(string.Empty == value) {
					throw new ArgumentException("value");
				}
				m_Value = value;
			}
		}
        protected override IEvaluationResult EvaluateCore(IEvaluationContext context)
        {
			if (string.IsNullOrEmpty(m_Value)) {
				throw new InvalidOperationException(
					"Cannot evaluate expression (Value is null or empty).");
			}
            object defaultVariable = context.DefaultVariable;
            if (defaultVariable == null) {
                return EvaluationResult.False;
            }
            // IsAssignableFrom accepts the exact type, its subclasses and the interfaces it
            // implements.
            if (!ResolveType(Value).IsAssignableFrom(defaultVariable.GetType())) {
                return EvaluationResult.False;
            }
            return EvaluationResult.True;
        }
		protected override IExpression CreateInstance() {
			return new ObjectClassExpression(m_TypeResolver, m_CachedType, Value);
		}
        public override void CollectExpressionInfo(ExpressionInformation info)
        {
            info.MarkDefaultVariableAccessed();
        }
	}
}

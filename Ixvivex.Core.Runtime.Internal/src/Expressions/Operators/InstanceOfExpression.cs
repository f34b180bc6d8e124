/*
 * Checks whether the default variable is an instance of the type named by Value. The name is
 * resolved through an ITypeResolver, which is DefaultTypeResolver unless one is supplied, and the
 * resolved Type is cached on first use. Value must be non-empty before evaluation, and a null
 * default variable gives False.
 */
using System;
using Ixvivex.Core.Runtime.Expressions;
namespace Ixvivex.Core.Runtime.Internal.Expressions.Operators {
	/// <summary>
	/// 	Converts steady state expression <code> &lt;instanceof> </code> elements.
	/// </summary>
	internal sealed class InstanceOfExpression : Expression {
		private readonly ITypeResolver m_TypeResolver;
		/// <summary>
		/// Filled on the first evaluation and then reused even if Value is later changed; clones
		/// copy it, so they skip resolution.
		/// </summary>
		private Type m_CachedType;
		private string m_Value;
		public InstanceOfExpression() : this(new DefaultTypeResolver()) {
		}
		private InstanceOfExpression(ITypeResolver typeResolver, string value, Type cachedType) {
			m_TypeResolver = typeResolver;
			m_Value = value;
			m_CachedType = cachedType;
		}
		public InstanceOfExpression(ITypeResolver typeResolver) {
			if (typeResolver == null) {
				throw new ArgumentNullException("typeResolver");
			}
			m_TypeResolver = typeResolver;
		}
		/// <summary>
		/// Returns the cached type when one is present and ignores the type argument in that case;
		/// only a null cache triggers Resolve.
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
				if (string.Empty == value) {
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
            // IsInstanceOfType also accepts subclasses and implemented interfaces of the resolved
            // type.
            if (!ResolveType(Value).IsInstanceOfType(defaultVariable)) {
                return EvaluationResult.False;
            }
            return EvaluationResult.True;
		}
		protected override IExpression CreateInstance() {
			return new InstanceOfExpression(m_TypeResolver, Value, m_CachedType);
		}
        public override void CollectExpressionInfo(ExpressionInformation info)
        {
            info.MarkDefaultVariableAccessed();
        }
	}
}

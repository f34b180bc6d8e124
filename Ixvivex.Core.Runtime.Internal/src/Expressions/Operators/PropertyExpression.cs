/*
 * Reads the property called Name from the default variable by reflection and hands its existence
 * and value to ComparePropertyAndValue. The type searched for the property is chosen in one of
 * three ways. When Type is empty, it is the variable's runtime type. When resolution of Type
 * succeeds, it is the resolved type, cached for later evaluations and clones. When resolution
 * fails, it is the runtime type, but only after the runtime type's full name has matched Type.
 */
using System;
using System.Reflection;
using Ixvivex.Core.Runtime.Expressions;
namespace Ixvivex.Core.Runtime.Internal.Expressions.Operators {
    /// <summary>
    /// Converts steady state expression <code> &lt;property> </code>sub elements
    /// </summary>
    internal sealed class PropertyExpression : ValueComparingExpression {
        private readonly ITypeResolver m_TypeResolver;
        private Type m_CachedType;
        private string m_Type;
        public PropertyExpression() : this(new DefaultTypeResolver()) {
        }
        public PropertyExpression(ITypeResolver typeResolver) {
            if (typeResolver == null) {
                throw new ArgumentNullException("typeResolver");
            }
            m_TypeResolver = typeResolver;
        }
        private PropertyExpression(ITypeResolver typeResolver, Type cachedType, string type) {
            m_TypeResolver = typeResolver;
            m_CachedType = cachedType;
            m_Type = type;
        }
        /// <summary>
        /// A cached type counts as resolved without calling the resolver again; otherwise
        /// TryResolve writes straight into the cache field.
        /// </summary>
        private bool ResolveType(string type) {
            return m_CachedType != null ? true : m_TypeResolver.TryResolve(type, out m_CachedType);
        }
        public string Type {
            get {
                return m_Type;
            }
            set {
                m_Type = value;
            }
        }
        protected override IEvaluationResult EvaluateCore(IEvaluationContext context)
        {
            object defaultVariable = context.DefaultVariable;
            if (defaultVariable == null) {
                return EvaluationResult.False;
            }
            Type subjectType;
            if (string.IsNullOrEmpty(Type)) {
                // Example: with Type empty and a variable of some class, the property is looked up
                // on that class directly, with no resolver call.
                subjectType = defaultVariable.GetType();
            } else if (!ResolveType(Type)) {
                // When the type name cannot be resolved, the variable's full type name must equal
                // Type; the property is then looked up on the variable's own runtime type.
                if (defaultVariable.GetType().FullName != Type) {
                    return EvaluationResult.False;
                }
                subjectType = defaultVariable.GetType();
            } else {
                subjectType = m_CachedType;
            }
            PropertyInfo pi = subjectType.GetProperty(Name);
            bool propertyExists = pi != null;
            // A missing property is reported as not existing with a null value, rather than as an
            // error.
            object propertyValue = propertyExists ? pi.GetValue(defaultVariable, null) : null;
            return ComparePropertyAndValue(propertyExists, propertyValue);
        }
        protected override IExpression CreateInstance() {
            return new PropertyExpression(m_TypeResolver, m_CachedType, m_Type);
		}
        public override void CollectExpressionInfo(ExpressionInformation info)
        {
            info.MarkDefaultVariableAccessed();
#pragma warning disable 612
            info.AddAccessedPropertyName(Name);
#pragma warning restore 612
        }
    }
}

/*
 * Delegates a test to a PropertyTester. Evaluation first checks that the tester handles the
 * Namespace and Property pair, then calls Test with the context, Property, Arguments and Value and
 * maps the boolean it returns to True or False. PropertyTester and Property must be assigned
 * before evaluation. A pair the tester does not handle raises ExpressionEvaluationException naming
 * the tester's Implementation and the property.
 */
namespace Ixvivex.Core.Runtime.Internal.Expressions.Operators {
    using System;
    using Ixvivex.Core.Runtime.Expressions;
    /// <summary>
	/// Converts steady state expression <code> &lt;test> </code> sub elements
	/// </summary>
	internal sealed class TestExpression : Expression {
        private string m_Namespace;
        private string m_Property;
        private string m_Value;
        private PropertyTester m_PropertyTester;
        /// <summary>
        /// Extra arguments passed to the tester unchanged; a clone shares this same array.
        /// </summary>
        private object[] m_Arguments;
		public TestExpression() {
		}
		private TestExpression(string value, PropertyTester propertyTester, string property,
		string theNamespace, object[] arguments) {
			m_Value = value;
			m_PropertyTester = propertyTester;
			m_Property = property;
			m_Namespace = theNamespace;
			m_Arguments = arguments;
		}
        public string Property {
            get {
                return m_Property;
            }
            set {
                if (value == null) {
                    throw new ArgumentNullException("value");
                }
                if (string.Empty == value) {
                    throw new ArgumentException("value");
                }
                m_Property = value;
            }
        }
		public string Namespace {
			get {
				return m_Namespace;
			}
			set {
				m_Namespace = value;
			}
		}
		public string Value {
			get {
				return m_Value;
			}
			set {
				m_Value = value;
			}
		}
		public PropertyTester PropertyTester {
			get {
				return m_PropertyTester;
			}
			set {
				m_PropertyTester = value;
			}
		}
		public object[] Arguments {
			get {
				return m_Arguments;
			}
			set {
				m_Arguments = value;
			}
		}
        public override void CollectExpressionInfo(ExpressionInformation info)
        {
            info.MarkDefaultVariableAccessed();
#pragma warning disable 612
            // Warning 612 for the obsolete AddAccessedPropertyName is suppressed only for this
            // call; the name recorded is Property.
            info.AddAccessedPropertyName(Property);
#pragma warning restore 612
        }
        protected override IEvaluationResult EvaluateCore(IEvaluationContext context)
        {
            // The handles check comes first, so an unsupported property fails with a descriptive
            // exception instead of reaching Test.
            if (!PropertyTester.Handles(Namespace, Property)) {
                throw PropertyTesterNotDefinedForThisProperty(
                PropertyTester.Implementation, Property);
            }
            if (!PropertyTester.Test(context, Property, Arguments, Value)) {
                return EvaluationResult.False;
            }
            return EvaluationResult.True;
        }
		protected override IExpression CreateInstance() {
			// All settings are copied by reference, including the tester and the Arguments array.
			return new TestExpression(Value, PropertyTester, Property, Namespace, Arguments);
		}
		/// <summary>
		/// The helper throws the exception itself, so control never returns to the throw at the
		/// call site.
		/// </summary>
		private static ExpressionEvaluationException PropertyTesterNotDefinedForThisProperty(
		string propertyTester, string property) {
			throw new ExpressionEvaluationException(
			string.Format("Cannot evaluate expression (Property tester {0} is not defined for the property {1}).",
			propertyTester, property));
		}
	}
}

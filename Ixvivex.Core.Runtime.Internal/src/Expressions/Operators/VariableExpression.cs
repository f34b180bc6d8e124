/*
 * Tests whether a variable with the given name exists in the evaluation context, returning True or
 * False without reading its value. The name must be non-empty; it is reported as a variable access
 * and passed to the clone.
 */
using Ixvivex.Core.Runtime.Expressions;
using System;

namespace Ixvivex.Core.Runtime.Internal.Expressions.Operators
{
    sealed class VariableExpression : Expression
    {
        string m_Name;

        /// <summary>
        /// Leaves Name null; evaluating such an instance throws until a name is assigned.
        /// </summary>
        public VariableExpression()
        {
        }

        public VariableExpression(string name)
            : this()
        {
            this.Name = name;
        }

        public string Name
        {
            get
            {
                return this.m_Name;
            }
            set
            {
                if (null == value)
                {
                    throw new ArgumentNullException("value");
                }

                if (string.Empty == value)
                {
                    throw new ArgumentException("value");
                }

                this.m_Name = value;
            }
        }

        public override void CollectExpressionInfo(ExpressionInformation info)
        {
            info.AddVariableNameAccess(this.Name);
        }

        protected override IEvaluationResult EvaluateCore(IEvaluationContext context)
        {
            // This catches an instance that was built with the parameterless constructor and never
            // given a name.
            if (string.IsNullOrEmpty(this.m_Name))
            {
                throw new InvalidOperationException("Cannot evaluate expression (Name is null or empty).");
            }
            if (context.HasVariable(this.Name))
            {
                return EvaluationResult.True;
            }
            else
            {
                return EvaluationResult.False;
            }
        }

        protected override IExpression CreateInstance()
        {
          // Passing the name through the constructor runs the setter's check, so cloning an
          // unnamed instance throws ArgumentNullException.
          return new VariableExpression(this.m_Name);
        }
    }
}

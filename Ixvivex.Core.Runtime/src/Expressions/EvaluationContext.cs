using System;
using System.Collections.Generic;
using Ixvivex.Core.Runtime.Contexts;

namespace Ixvivex.Core.Runtime.Expressions
{
    /// <summary>
    /// Evaluation context.
    /// </summary>
    public sealed class EvaluationContext : IEvaluationContext, ICloneable
	{
        /// <summary>
        /// Variables are keyed by name using the default case-sensitive string comparer.
        /// </summary>
        private readonly Dictionary<string, object> m_Variables = new Dictionary<string, object>();

        /// <summary>
        /// Parameterless constructor.
        /// </summary>
        public EvaluationContext()
		{
		}

        /// <summary>
        /// Constructor accepting a inner variable resolver.
        /// </summary>
        /// <param name="variableResolver">
        /// Inner variable resolver.
        /// </param>
        public EvaluationContext(IVariableResolver variableResolver)
        {
            // This overload rejects a null resolver, yet the property setter and the parameterless
            // constructor still allow null.
            if (variableResolver == null)
            {
                throw new ArgumentNullException("variableResolver");
            }
            VariableResolver = variableResolver;
        }

        /// <summary>
        /// Copy constructor.
        /// </summary>
        /// <param name="other">
        /// Another evaluation context.
        /// </param>
        public EvaluationContext(IEvaluationContext other)
        {
            // A null other throws here with a NullReferenceException rather than an
            // ArgumentNullException.
            DefaultVariable = other.DefaultVariable;
            VariableResolver = other.VariableResolver;

            // Variables are copied only from this concrete type; any other IEvaluationContext
            // contributes just the default variable and resolver.
            var otherContext = other as EvaluationContext;
            if (otherContext != null)
            {
                foreach (var v in otherContext.m_Variables)
                {
                    // Copies the entries into a new dictionary, so adding a variable to the copy
                    // does not affect the source; the values themselves are shared.
                    m_Variables[v.Key] = v.Value;
                }
            }
        }

        /// <summary>
        /// Resolver for variables associated to the context.
        /// </summary>
        public IVariableResolver VariableResolver { get; set; }

        /// <summary>
        /// Default variable of the context.
        /// </summary>
		public object DefaultVariable { get; set; }

        IEvaluationContext IEvaluationContext.Clone()
        {
            return (IEvaluationContext) Clone();
        }

        /// <summary>
        /// Tries to extract a variable by its name.
        /// </summary>
        /// <param name="name">
        /// Variable name.
        /// </param>
        /// <param name="value">
        /// Output variable.
        /// </param>
        /// <returns>
        /// <c>True</c> if the variable is successfully returned, <c>False</c> otherwise.
        /// </returns>
        public bool TryGetVariable(string name, out object value)
        {
			return m_Variables.TryGetValue(name, out value);
        }

        /// <summary>
        /// Checks existance of a certain variable.
        /// </summary>
        /// <param name="name">
        /// The name of the variable to check.
        /// </param>
        /// <returns>
        /// <c>True</c> if the variable exists, <c>False</c> otherwise.
        /// </returns>
		public bool HasVariable(string name)
		{
			return m_Variables.ContainsKey(name);
        }

        /// <summary>
        /// Tries to resolve a variable by its specification.
        /// </summary>
        /// <param name="specification">
        /// Variable specification.
        /// </param>
        /// <param name="value">
        /// Output variable.
        /// </param>
        /// <returns>
        /// <c>True</c> if the variable is successfully resolved, <c>False</c> otherwise.
        /// </returns>
        public bool TryResolveVariable(IVariableResolveSpecification specification, out object value)
        {
            if (specification == null)
            {
                throw new ArgumentNullException("specification");
            }

            // Without a resolver, resolution reports not-found instead of throwing.
            if (VariableResolver == null)
            {
                value = null;
                return false;
            }
            return VariableResolver.TryResolve(specification, out value);
        }

        /// <summary>
        /// Clones the context.
        /// </summary>
        /// <returns>
        /// Cloned instance of the context.
        /// </returns>
        public object Clone()
		{
			return new EvaluationContext(this);
		}

        /// <summary>
        /// Adds a new variable to the context.
        /// </summary>
        /// <param name="name">
        /// Variable name.
        /// </param>
        /// <param name="value">
        /// Variable value.
        /// </param>
        public void AddVariable(string name, object value)
		{
            // Dictionary.Add throws on a duplicate name and on a null name.
            m_Variables.Add(name, value);
        }

        /// <summary>
        /// Adds new contexts as variables to the context.
        /// </summary>
        /// <param name="contexts"> 
        /// Contexts to add.
        /// </param>
        public void AddContexts(IEnumerable<IContext> contexts)
		{
			// Stops at the first duplicate id, leaving the earlier contexts already added.
			foreach (IContext context in contexts)
			{
                AddContext(context);
			}
		}

        /// <summary>
        /// Adds new context as a variable to the context.
        /// </summary>
        /// <param name="context">
        /// Context to add.
        /// </param>
        public void AddContext(IContext context)
        {
            // The context id becomes the variable name, so two contexts sharing an id throw here.
            m_Variables.Add(context.Id, context.ActivationData);
        }
    }
}

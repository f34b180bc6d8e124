using Ixvivex.Core.Runtime;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Ixvivex.DomainModel.Internal
{
    /// <summary>
    /// This class is responsable of holding all the validation rules and apply them to a collection of object.
    /// </summary>
    internal class DomainModelConsistencyValidationManager
    {
        #region Fields

        private readonly IList<IConsistencyValidationRule> m_ValidationRules;

        #endregion //Fields

        #region Constructors

        public DomainModelConsistencyValidationManager(IEnumerable<IConsistencyValidationRule> validationRules)
        {
            if (validationRules == null)
                throw new ArgumentNullException("validationRules");

            // Rules are sorted once here by OrderIndex; OrderBy is stable, so rules with equal
            // OrderIndex keep the order the caller supplied.
            m_ValidationRules = new List<IConsistencyValidationRule>(validationRules.OrderBy(rule => rule.OrderIndex));
        }

        #endregion //Constructors

        #region Methods

        /// <summary>
        /// Executes all the registered rules
        /// </summary>
        /// <param name="context">Additional context for the validation service</param>
        /// <returns>A collection of errors after validation</returns>
        public IEnumerable<ConsistencyValidationResult> ValidateModel(System.Collections.IEnumerable domainObjects, ILog log, params DomainModelConsistencyValidationContext[] context)
        {
            if (domainObjects == null || log == null)
                throw new ArgumentNullException(domainObjects == null ? "domainObjects" : "log");

            List<ConsistencyValidationResult> validationResults = new List<ConsistencyValidationResult>();

            // Rule-major loop: every object is checked by the first rule before any object is
            // checked by the next, so results are grouped by rule in OrderIndex order.
            // domainObjects is enumerated once per rule and must be re-enumerable.
            foreach (IConsistencyValidationRule rule in m_ValidationRules)
                foreach (object o in domainObjects)
                    if (rule.CanExecute(o, context))
                        validationResults.AddRange(rule.Execute(log, o, context));

            // An empty object set or no applicable rules yields an empty list, never null.
            return validationResults;
        }

        #endregion //Methods
    }
}

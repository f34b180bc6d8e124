using System;
using Ixvivex.Core.Runtime;

namespace Ixvivex.DomainModel
{
    /// <summary>
    /// A ConsistencyValidationRuleAttribute describes a data model consistency rule.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, Inherited = true, AllowMultiple = false)]
    public class ConsistencyValidationRuleAttribute : ExtensionAttribute
    {
        /// <summary>
        /// Creates a new instance of ConsistencyValidationRuleAttribute.
        /// </summary>
        /// <param name="id">The identifier of the ConsistencyValidationRule.</param>
        /// <param name="bundleId">The bundle identifier.</param>
        /// <param name="implementation">The ConsistencyValidationRule implementation.</param>
        public ConsistencyValidationRuleAttribute(String id, String bundleId, Type implementation)
            : base(id, bundleId, "ixvivex.domainmodelservice.consistencyvalidationservicepoint", implementation)
        {
        }
    }
}

/*
 * Registers a class as a rule installer extension, deriving the extension id from the
 * implementation type.
 */
using System;
using Ixvivex.Core.Runtime;
using Ixvivex.Core.Utilities;

namespace Ixvivex.Rules.Configuration
{
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = false)]
    public class RuleInstallerAttribute : ExtensionAttribute
    {
        /// <summary>
        /// The caller supplies only the type and bundle id; the point is always
        /// RuleConstants.RuleInstaller.
        /// </summary>
        public RuleInstallerAttribute(Type implementation, string bundleId) : base(
            id: Utils.GenerateId(implementation),
            bundleId: bundleId,
            @point: RuleConstants.RuleInstaller,
            implementation: implementation) { }
    }
}

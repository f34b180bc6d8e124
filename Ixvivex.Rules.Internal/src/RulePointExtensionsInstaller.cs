/*
 * When the engine runs it, this installer adds a rule built from each extension at the rule point,
 * skipping any extension whose ID already names a rule.
 */
using System;
using Ixvivex.Core.Runtime;
using Ixvivex.Rules.Configuration;

namespace Ixvivex.Rules.Internal
{
    [RuleInstaller ( typeof ( RulePointExtensionsInstaller ), "ixvivex.rules.internal" )]
    [Obsolete]
    internal sealed class RulePointExtensionsInstaller : IRuleInstaller
    {
        private readonly IExtensionRegistry m_ExtensionRegistry;

        public RulePointExtensionsInstaller ( IExtensionRegistry extensionRegistry )
        {
            m_ExtensionRegistry = extensionRegistry;
        }

        public void Install ( IRuleEngine ruleEngine )
        {
            var extensions = m_ExtensionRegistry.GetExtensions (
                "ixvivex.rules.rulePoint" );

            foreach ( var extension in extensions )
            {
                // The check uses the extension's ID rather than the built rule's Id, so nothing is
                // built for an ID the engine already holds.
                if ( !ruleEngine.ContainsRule ( extension.Id ) )
                {
                    ruleEngine.AddRule (
                        extension.BuildTransient<IRule> () );
                }
            }
        }
    }
}

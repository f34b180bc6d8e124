/*
 * Keeps a registry of rules indexed three ways: by ID, by target Type and by named rule set
 * context. It hands the chosen rules to a caller-supplied execution strategy. Construction runs
 * every installer extension, and each installer calls back into AddRule. Only then are the context
 * configurations read, so contexts can resolve rule IDs that installers have already added.
 * AddRule and RemoveRule keep all three indexes in step, and a rule added after construction also
 * joins any configured context that lists its ID.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Ixvivex.Core.Runtime;
using Ixvivex.Core.Utilities;
using Ixvivex.Rules.Configuration;
using Ixvivex.Rules.Internal.Resources;

namespace Ixvivex.Rules.Internal
{
    //------------------------------------------
    // Definition of extension points
    //------------------------------------------
    [ExtensionPoint ( "ixvivex.rules.rulePoint", "ixvivex.rules.internal" )]
    [ExtensionPoint ( "ixvivex.rules.ruleSetContextPoint", "ixvivex.rules.internal" )]

    //------------------------------------------
    // Definition of component
    //------------------------------------------
    [Component(
        typeof ( IRuleEngine ),
        typeof ( RuleEngine ),
        "ixvivex.rules.internal.ruleEngine",
        "ixvivex.rules.internal" )]

    //------------------------------------------
    // Component Implementation
    //------------------------------------------
    internal sealed class RuleEngine : IRuleEngine
    {
        /// <summary>
        /// Used at construction to find installers and context configurations, and later by
        /// AddRule(string) to build single rules.
        /// </summary>
        private readonly IExtensionRegistry m_ExtensionRegistry;
        private readonly ILogProvider m_LogProvider;
        /// <summary>
        /// Filled on first use by the Log property and stays null until something logs.
        /// </summary>
        private ILog m_Log;

        /// <summary>
        /// Primary index keyed by rule ID; a rule counts as installed only if it is here, and the
        /// other two indexes are updated alongside it.
        /// </summary>
        private readonly IDictionary<string, IRule> m_Rules = new Dictionary<string, IRule> ();

        /// <summary>
        /// Groups rules by their exact TargetType; a list may remain empty after its last rule is
        /// removed.
        /// </summary>
        private readonly IDictionary<Type, List<IRule>> m_RulesForTypes =
            new Dictionary<Type, List<IRule>> ();

        /// <summary>
        /// Maps context name to rules; an entry exists for every context named in a configuration,
        /// even if none of its rules were found, which lets AddRule index it without a key check.
        /// </summary>
        private readonly IDictionary<string, List<IRule>> m_RuleSetContexts =
            new Dictionary<string, List<IRule>> ();

        /// <summary>
        /// Kept after construction so later AddRule and RemoveRule calls can tell which contexts
        /// list a given rule ID.
        /// </summary>
        private readonly List<RuleSetContextConfiguration> m_RuleSetContextConfigurations =
            new List<RuleSetContextConfiguration> ();

        //--------------------------------------------------
        // ctor
        //--------------------------------------------------
        public RuleEngine ( IExtensionRegistry extReg, ILogProvider logProvider )
        {
            m_ExtensionRegistry = extReg;
            // The log provider must be stored before installing, because both install steps may
            // log through the lazy Log property.
            m_LogProvider = logProvider;
            // Rules go first because InstallRuleSetContexts looks each configured ID up in
            // m_Rules; while the configuration list is still empty, AddRule places nothing in
            // contexts.
            InstallRules ();
            InstallRuleSetContexts ();
        }

        //--------------------------------------------------
        // Private voodoo
        //--------------------------------------------------
        private void InstallRules ()
        {
            var installerExtensions = m_ExtensionRegistry.GetExtensions (
                "ixvivex.rules.installer" );

            foreach ( var installerExt in installerExtensions )
            {
                // A fresh installer is built per extension and handed this engine, so it registers
                // rules through the public AddRule and ContainsRule methods.
                IRuleInstaller ruleInstaller =
                    installerExt.BuildTransient<IRuleInstaller> ();

                ruleInstaller.Install ( this );
            }
        }

        private void InstallRuleSetContexts ()
        {
            var ruleSetContextConfigurationSupplier =
                   new ConfigurationSupplier<RuleSetContextConfiguration> (
                       m_ExtensionRegistry );

            // Clearing first means the list holds only the configurations from this fetch.
            m_RuleSetContextConfigurations.Clear ();
            m_RuleSetContextConfigurations.AddRange (
                ruleSetContextConfigurationSupplier.Fetch ( "ixvivex.rules.ruleSetContextPoint" )
                    .Values );

            // Several configurations may name the same context, and their rule IDs are merged into
            // one list.
            foreach ( RuleSetContextConfiguration ruleSetContextSpec in
                m_RuleSetContextConfigurations )
            {
                if ( !m_RuleSetContexts.ContainsKey ( ruleSetContextSpec.Context ) )
                    m_RuleSetContexts.Add ( ruleSetContextSpec.Context,
                        new List<IRule> () );

                IList<IRule> context = m_RuleSetContexts [ruleSetContextSpec.Context];

                foreach ( string ruleId in ruleSetContextSpec.RuleIds )
                {
                    if ( !m_Rules.ContainsKey ( ruleId ) )
                    {
                        // A missing ID is only logged, not fatal. Example: context "c" lists IDs a
                        // and b but only a is installed, so "c" holds [a]; a later AddRule for b
                        // appends it, giving [a, b].
                        Log.WarnFormat ( CultureInfo.InvariantCulture,
                            "Rule '{0}' not found. Cannot add to rule set context '{1}' with id '{2}'.",
                            ruleId, ruleSetContextSpec.Context, ruleSetContextSpec.Id );
                        continue;
                    }

                    IRule rule = m_Rules [ruleId];

                    // Stops the same rule appearing twice when two configurations of one context
                    // both list it.
                    if ( !context.Contains ( rule ) )
                        context.Add ( rule );
                }
            }
        }

        //--------------------------------------------------
        // IRuleEngine Implementation
        //--------------------------------------------------
        public IRule GetRule ( string id )
        {
            // Instead of letting the indexer fail, a missing ID raises KeyNotFoundException with a
            // message from the resources.
            if ( !m_Rules.Keys.Contains ( id ) )
            {
                throw new KeyNotFoundException (
                    Messages.GetRuleIdNotFound );
            }

            return m_Rules [id];
        }

        public IRule GetRule ( Type ruleType )
        {
            // Matches the exact runtime type only, so a rule whose type derives from ruleType is
            // not returned; the first match in dictionary enumeration order wins.
            foreach ( IRule rule in m_Rules.Values )
            {
                if ( ruleType == rule.GetType () ) return rule;
            }

            throw new KeyNotFoundException (
                Messages.GetRuleTypeNotFound );
        }

        public T GetRule<T> () where T : IRule
        {
            // The cast cannot fail, because GetRule(Type) returns only a rule whose runtime type
            // is exactly T.
            return ( T ) GetRule ( typeof ( T ) );
        }

        public IEnumerable<IRule> GetRulesForType ( Type targetType )
        {
            // Returns the stored list itself, so callers see later additions and removals. Lookup
            // is by exact Type, with no walk over base types or interfaces.
            if ( m_RulesForTypes.ContainsKey ( targetType ) )
                return m_RulesForTypes [targetType];

            return new Core.Utilities.Enumerable.EmptyEnumerable<IRule> ();
        }

        public IEnumerable<IRule> GetRulesForContext ( string context )
        {
            if ( m_RuleSetContexts.ContainsKey ( context ) )
                return m_RuleSetContexts [context];

            return new Core.Utilities.Enumerable.EmptyEnumerable<IRule> ();
        }

        public IEnumerable<IRule> GetRulesFor ( object targetObject )
        {
            // can be given a string as context
            if ( targetObject is string )
                return GetRulesForContext ( ( string ) targetObject );

            // Any non-string target is looked up by the type that GetInstanceType reports for it.
            return GetRulesForType ( targetObject.GetInstanceType () );
        }

        public void AddRule ( IRule rule )
        {
            if ( rule == null )
            {
                throw new ArgumentNullException ( "rule" );
            }

            // A rule with a null or empty Id fails here with StringArgumentException via
            // ContainsRule. A duplicate ID is logged and ignored, so the first rule with a given
            // ID is kept.
            if ( !ContainsRule ( rule.Id ) )
            {
                m_Rules.Add ( rule.Id, rule );

                if ( !m_RulesForTypes.ContainsKey ( rule.TargetType ) )
                    m_RulesForTypes [rule.TargetType] = new List<IRule> ();

                IList<IRule> rulesForType = m_RulesForTypes [rule.TargetType];
                if ( !rulesForType.Contains ( rule ) )
                    rulesForType.Add ( rule );

                if ( Log.IsDebugEnabled )
                {
                    Log.DebugFormat (
                        CultureInfo.InvariantCulture,
                        "Rule '{0}' for target Type '{1}' added.",
                        rule.Id,
                        rule.TargetType );
                }

                // add the new rule to any context where it belongs
                foreach ( RuleSetContextConfiguration ruleSetContextSpec in
                    m_RuleSetContextConfigurations )
                {
                    // During construction the configuration list is still empty, so this places
                    // only rules added afterwards. The context key is sure to exist because
                    // InstallRuleSetContexts created one per configuration.
                    if ( ruleSetContextSpec.RuleIds.Contains ( rule.Id ) )
                        m_RuleSetContexts [ruleSetContextSpec.Context].Add ( rule );
                }
            }
            else
            {
                Log.WarnFormat (
                      CultureInfo.InvariantCulture,
                      "Ignoring contributed rule with ID {0} " +
                      "(a rule with the same ID is already contained in rule engine). ",
                      rule.Id );
            }
        }

        public void AddRule ( string extensionId )
        {
            if ( string.IsNullOrEmpty ( extensionId ) )
                throw new StringArgumentException ( "extensionId" );

            IExtension extension;

            // An unknown extension ID is an error here, unlike a duplicate rule ID, which
            // AddRule(IRule) only logs.
            if ( !m_ExtensionRegistry.TryGetExtension ( extensionId, out extension ) )
                throw new ComponentLookupException ( extensionId );

            var rule = extension.BuildTransient<IRule> ();
            AddRule ( rule );
        }

        public bool ContainsRule ( IRule rule )
        {
            if ( rule == null )
            {
                throw new ArgumentNullException ( "rule" );
            }
            return ContainsRule ( rule.Id );
        }

        public bool ContainsRule ( string id )
        {
            if ( string.IsNullOrEmpty ( id ) )
                throw new StringArgumentException ( "id" );
            return m_Rules.ContainsKey ( id );
        }

        public void RemoveRule ( string id )
        {
            if ( string.IsNullOrEmpty ( id ) )
                throw new StringArgumentException ( "id" );

            // Removing an unknown ID is a silent no-op.
            if ( !m_Rules.ContainsKey ( id ) )
                return;

            IRule rule = m_Rules [id];

            m_Rules.Remove ( id );

            // Only the rule is removed; the type's list stays in place, possibly empty.
            if ( m_RulesForTypes.ContainsKey ( rule.TargetType ) )
                m_RulesForTypes [rule.TargetType].Remove ( rule );

            foreach ( RuleSetContextConfiguration ruleSetContextSpec in
                m_RuleSetContextConfigurations )
            {
                // Removes the rule from every context whose configuration lists the ID, mirroring
                // how AddRule placed it.
                if ( ruleSetContextSpec.RuleIds.Contains ( id ) )
                    m_RuleSetContexts [ruleSetContextSpec.Context].Remove ( rule );
            }
        }

        public IRuleExecutionResult CheckRuleForTarget ( string id,
            IRuleExecutionStrategy ruleExecutionStrategy, object target,
            IDictionary<string, Core.Runtime.Parameterization.IParameter> context )
        {
            // Throws KeyNotFoundException for an unknown ID before the strategy is called. The
            // single rule is wrapped in an array so every path shares DoCheckAndExecute.
            IRule rule = GetRule ( id );

            return DoCheckAndExecute ( ruleExecutionStrategy,
                new[] { rule }, target, context );
        }

        public IRuleExecutionResult CheckRuleWithTypeOnTarget<T> (
            IRuleExecutionStrategy ruleExecutionStrategy, object target,
            IDictionary<string, Core.Runtime.Parameterization.IParameter> context ) where T : IRule
        {
            IRule rule = GetRule<T> ();

            return DoCheckAndExecute ( ruleExecutionStrategy,
                new[] { rule }, target, context );
        }

        public IRuleExecutionResult CheckRulesForTarget ( IRuleExecutionStrategy ruleExecutionStrategy,
            object target, IDictionary<string, Core.Runtime.Parameterization.IParameter> context )
        {
            // A string target selects rules by context name, and any other target selects them by
            // its type.
            IEnumerable<IRule> rules = GetRulesFor ( target );

            return DoCheckAndExecute ( ruleExecutionStrategy, rules, target, context );
        }

        public IRuleExecutionResult CheckRulesForTargetTypeOnTarget ( IRuleExecutionStrategy ruleExecutionStrategy,
            Type rulesTargetType, object target, IDictionary<string, Core.Runtime.Parameterization.IParameter> context )
        {
            // Rules are picked by rulesTargetType, which may differ from the target's own type; an
            // unknown type yields an empty sequence that is still handed to the strategy.
            IEnumerable<IRule> rules = GetRulesForType ( rulesTargetType );

            return DoCheckAndExecute ( ruleExecutionStrategy, rules, target, context );
        }

        //--------------------------------------------------
        // Private methods
        //--------------------------------------------------
        private static IRuleExecutionResult DoCheckAndExecute ( IRuleExecutionStrategy ruleExecutionStrategy,
                        IEnumerable<IRule> rules, object target, IDictionary<string, Core.Runtime.Parameterization.IParameter> context )
        {
            // How the rules are run and how their results are combined is left entirely to the
            // strategy.
            return ruleExecutionStrategy.Execute ( rules, target, context );
        }

        //--------------------------------------------------
        // Lazy loaded Log
        //--------------------------------------------------
        private ILog Log
        {
            get
            {
                // The logger is requested for the concrete runtime type of this engine.
                if ( m_Log == null )
                    m_Log = m_LogProvider.GetLogger ( GetType () );

                return m_Log;
            }
        }
    }
}

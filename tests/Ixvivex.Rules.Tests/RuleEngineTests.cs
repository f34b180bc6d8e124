/*
 * Tests the rule engine built from AttributeExtensionRegistry instead of a running platform. The
 * registry holds every type of the engine's assembly and two attributed counter rules. It also
 * holds an installer that adds a third rule at run time and a rule-set context read from XML. Each
 * counter rule's condition is a test on the counter's value, and each rule's action appends the
 * rule's id to the counter. The appended ids show which actions each strategy ran.
 */
using System.Collections.Generic;
using System.Linq;
using Ixvivex.Core.Runtime.Logging;
using Ixvivex.Core.Runtime.Parameterization;
using Ixvivex.Rules.Configuration;
using Ixvivex.Rules.Internal;
using Xunit;

namespace Ixvivex.Rules.Tests
{
    /// <summary>
    /// The rule engine component (ixvivex.rules.internal.ruleEngine) as the platform builds it: rules
    /// declared on the rule point and installed by the rule point installer, a rule added by an
    /// installer of its own, rule-set contexts read from their configuration XML.
    /// </summary>
    public class RuleEngineTests
    {
        /// <summary>
        /// Lists three rule ids; test.rules.unknown has no rule behind it, and the positive rule is
        /// declared for Counter but not listed here.
        /// </summary>
        private const string ContextXml =
            "<ruleSetContext id='test.counterChecks' context='counter.checks' xmlns='http://www.ixvivex.org/release/0.3/schemas/Bundle.xsd'>" +
            "<rule id='test.rules.even' /><rule id='test.rules.small' /><rule id='test.rules.unknown' />" +
            "</ruleSetContext>";

        private static IRuleEngine CreateEngine()
        {
            // The engine assembly's own types are added so its attribute-declared extensions, such
            // as the rule point installer, are present.
            var registry = new AttributeExtensionRegistry()
                .AddTypes(typeof(RuleEngine).Assembly.GetTypes())
                .AddTypes(typeof(PositiveRule), typeof(EvenRule), typeof(SmallRuleInstaller))
                .AddConfiguration("test.counterChecks", RuleConstants.RuleSetContextPoint, ContextXml);
            return new RuleEngine(registry, new NullLogProvider());
        }

        [Fact]
        public void RulesFromThePointsAndInstallersRunByEachStrategy()
        {
            var engine = CreateEngine();
            // The context yields only the known listed rules, in their listed order; the unknown
            // id drops out.
            Assert.Equal(new[] { "test.rules.even", "test.rules.small" }, engine.GetRulesForContext("counter.checks").Select(r => r.Id));

            // 3 is positive and small but not even.
            var counter = new Counter(3);
            // All three rules apply to Counter. Even fails for 3, so the check fails and no action
            // runs.
            Assert.False(engine.CheckRulesForTarget(ExecuteOnAllComplianceRule.Instance, counter, null).Succeeded);
            Assert.Empty(counter.Actions);

            // Succeeds because some rule holds; actions run only for the rules that hold, positive
            // then small, and not for even.
            Assert.True(engine.CheckRulesForTarget(ExecuteOnAtLeastOneComplianceRule.Instance, counter, null).Succeeded);
            Assert.Equal(new[] { "test.rules.positive", "test.rules.small" }, counter.Actions);

            counter.Actions.Clear();
            // Only the action of the first rule that fails, even, runs.
            engine.CheckRulesForTarget(ExecuteOnlyFirstViolatingRule.Instance, counter, null);
            Assert.Equal(new[] { "test.rules.even" }, counter.Actions);

            counter.Actions.Clear();
            // The check-only variant reports success without running any action.
            Assert.True(engine.CheckRulesForTarget(ExecuteOnAtLeastOneComplianceRule.CheckOnlyInstance, counter, null).Succeeded);
            Assert.Empty(counter.Actions);
        }

        [Fact]
        public void ARemovedRuleLeavesItsTypeAndContextsAndRejoinsThemWhenAddedAgain()
        {
            var engine = CreateEngine();
            var even = engine.GetRule("test.rules.even");

            // Removing the rule takes it out of both the type index and the context.
            engine.RemoveRule("test.rules.even");
            Assert.DoesNotContain(even, engine.GetRulesForType(typeof(Counter)));
            Assert.DoesNotContain(even, engine.GetRulesForContext("counter.checks"));

            // Adding the same instance back restores both, including the context, though it is
            // added directly rather than read from the context XML.
            engine.AddRule(even);
            Assert.Contains(even, engine.GetRulesForType(typeof(Counter)));
            Assert.Contains(even, engine.GetRulesForContext("counter.checks"));
        }
    }

    public sealed class Counter
    {
        public Counter(int value)
        {
            Value = value;
            Actions = new List<string>();
        }

        /// <summary>
        /// Fixed at construction; each rule's condition tests it.
        /// </summary>
        public int Value { get; private set; }

        /// <summary>
        /// Filled by rule actions in the order they run; the tests clear it between strategies.
        /// </summary>
        public List<string> Actions { get; private set; }
    }

    public abstract class CounterRule : Rule<Counter>
    {
        protected CounterRule(string id) : base(id) { }

        protected abstract bool Holds(Counter target);

        /// <summary>
        /// The result holds only whether Holds is true; the context dictionary is not used.
        /// </summary>
        protected override IRuleExecutionResult DoCheckCondition(Counter target, IDictionary<string, IParameter> context)
        {
            return new RuleExecutionResult(Holds(target));
        }

        /// <summary>
        /// The action records the rule's id and always reports success.
        /// </summary>
        protected override IRuleExecutionResult DoExecuteAction(Counter target, IDictionary<string, IParameter> context)
        {
            target.Actions.Add(Id);
            return RuleExecutionResult.Success;
        }
    }

    [Rule("test.rules.positive", "test.bundle", typeof(PositiveRule), typeof(Counter))]
    public sealed class PositiveRule : CounterRule
    {
        public PositiveRule() : base("test.rules.positive") { }

        /// <summary>
        /// For 3 this is true.
        /// </summary>
        protected override bool Holds(Counter target) { return target.Value > 0; }
    }

    [Rule("test.rules.even", "test.bundle", typeof(EvenRule), typeof(Counter))]
    public sealed class EvenRule : CounterRule
    {
        public EvenRule() : base("test.rules.even") { }

        /// <summary>
        /// 3 % 2 is 1, so this is false for 3.
        /// </summary>
        protected override bool Holds(Counter target) { return target.Value % 2 == 0; }
    }

    /// <summary>
    /// Has no rule attribute; it reaches the engine only through SmallRuleInstaller.
    /// </summary>
    public sealed class SmallRule : CounterRule
    {
        public SmallRule() : base("test.rules.small") { }

        /// <summary>
        /// 3 &lt; 10, so this holds for 3.
        /// </summary>
        protected override bool Holds(Counter target) { return target.Value < 10; }
    }

    [RuleInstaller(typeof(SmallRuleInstaller), "test.bundle")]
    public sealed class SmallRuleInstaller : IRuleInstaller
    {
        public void Install(IRuleEngine ruleEngine)
        {
            // The engine calls Install with itself, and AddRule puts the rule in place with the
            // attributed rules.
            ruleEngine.AddRule(new SmallRule());
        }
    }
}

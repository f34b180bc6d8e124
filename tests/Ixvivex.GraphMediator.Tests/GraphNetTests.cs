/*
 * Checks that a graph net adapter, found in configuration and built from the extension registry,
 * carries out every node and arrow change through the rule classes in this file, and that its
 * listeners hear about each change. The registry holds the rule engine's types, the test types and
 * two XML snippets. One snippet binds each graph mediator context to a single rule id. The other
 * maps ListNet to the ListGraphNet adapter and Arrow to an element adapter. The rules reach the
 * ListNet through the graph net parameter of the rule context, so the test sees their work in the
 * same lists it passed to Configure.
 */
using System.Collections.Generic;
using System.Linq;
using Ixvivex.Core.Runtime;
using Ixvivex.Core.Runtime.Logging;
using Ixvivex.Core.Runtime.Parameterization;
using Ixvivex.Core.Utilities;
using Ixvivex.GraphMediator.Configuration;
using Ixvivex.Rules;
using Ixvivex.Rules.Configuration;
using Ixvivex.Rules.Internal;
using Ixvivex.Rules.Tests;
using Xunit;

namespace Ixvivex.GraphMediator.Tests
{
    /// <summary>
    /// A graph net over a managed net, found through the adapter point, whose every change is checked
    /// and carried out by graph mediator rules in the rule engine's graph mediator contexts.
    /// </summary>
    public class GraphNetTests
    {
        /// <summary>
        /// Each rule-set context binds one graphMediator context to exactly one rule id, and each
        /// id has to match the first argument of a Rule attribute below.
        /// </summary>
        private const string ContextsXml =
            "<ruleSetContext id='test.addNode' context='graphMediator.addNode'><rule id='test.graph.addNode' /></ruleSetContext>" +
            "<ruleSetContext id='test.connect' context='graphMediator.connect'><rule id='test.graph.connect' /></ruleSetContext>" +
            "<ruleSetContext id='test.reconnect' context='graphMediator.reconnect'><rule id='test.graph.reconnect' /></ruleSetContext>" +
            "<ruleSetContext id='test.removeElements' context='graphMediator.removeElements'><rule id='test.graph.removeElements' /></ruleSetContext>";

        /// <summary>
        /// Both adapted type names come from Utils.GetImplementationName, and the configuration
        /// lookup in the test compares AdaptedType with the same call, so the two have to stay in
        /// the same form; adapterId test.listGraphNet is the id in ListGraphNet's LogicalNet
        /// attribute.
        /// </summary>
        private static readonly string AdapterXml = string.Format(
            "<net id='test.listNet' adaptedType='{0}' adapterId='test.listGraphNet'><element id='test.arrow' adaptedType='{1}' adapterId='test.arrowAdapter' /></net>",
            Utils.GetImplementationName(typeof(ListNet)), Utils.GetImplementationName(typeof(Arrow)));

        [Fact]
        public void NodesAndArrowsChangeThroughTheRulesAndTellTheListeners()
        {
            // The test types are added explicitly because their attributes are what register the
            // adapter and the four rules under the ids that the XML names.
            var registry = new AttributeExtensionRegistry()
                .AddTypes(typeof(RuleEngine).Assembly.GetTypes())
                .AddTypes(typeof(ListGraphNet), typeof(AddNodeRule), typeof(ConnectRule), typeof(ReconnectRule), typeof(RemoveElementsRule))
                .AddConfiguration("test.contexts", RuleConstants.RuleSetContextPoint, ContextsXml)
                .AddConfiguration("test.listNetAdapter", GraphMediatorConstants.GraphNetAdapterPointId, AdapterXml);
            // ListGraphNet's constructor takes an ILogProvider and an IRuleEngine, and both are
            // registered here as services before the graph net is built.
            registry.AddService(new NullLogProvider()).AddService(new RuleEngine(registry, new NullLogProvider()));

            // Single throws when the adapter point yields no ListNet configuration or more than
            // one, so a duplicate registration fails here.
            var configuration = registry.GetExtensions(GraphMediatorConstants.GraphNetAdapterPointId)
                .Select(e => e.BuildConfigurationFromXml<LogicalNetConfiguration>())
                .Single(c => c.AdaptedType == Utils.GetImplementationName(typeof(ListNet)));
            // The nested element entry of the adapter XML is parsed into
            // GraphElementConfigurations, one per element tag.
            Assert.Equal("test.arrowAdapter", configuration.GraphElementConfigurations.Single().AdapterId);
            var net = new ListNet();
            // configuration.AdapterId is test.listGraphNet, so this builds a new ListGraphNet.
            var graphNet = registry.GetExtension(configuration.AdapterId).BuildTransient<IGraphNet>();
            // ListGraphNet.DoConfigureManagedNet stores this ListNet, and ManagedNet later hands
            // the same object to every rule.
            graphNet.Configure(net);
            var listener = new RecordingListener();
            graphNet.RegisterEventListener(listener);

            graphNet.AddNode("a");
            graphNet.AddNode("b");
            graphNet.AddNode("c");
            string reason;
            // "a" is already in Nodes, so AddNodeRule.CheckCondition returns a failed result.
            Assert.False(graphNet.CanAddNode("a", out reason));
            // ConnectRule refuses equal source and destination, and its SelfConnection message
            // comes back as the reason.
            Assert.False(graphNet.CanConnect("a", "a", null, out reason));
            Assert.Equal(ConnectRule.SelfConnection, reason);
            // A refused connection yields an empty collection and leaves Arrows unchanged.
            Assert.Empty(graphNet.Connect("a", "a", null));
            // The single returned element is the Arrow that ConnectRule passed back as ResultData.
            var arrow = (Arrow)graphNet.Connect("a", "b", null).Single();
            // ReconnectRule only checks that this exact Arrow instance is in Arrows; it does not
            // check the new end nodes.
            Assert.True(graphNet.CanReconnect("a", "c", arrow));
            // The rule rewrites From and To on the same Arrow object, so Arrows still holds one
            // arrow, now a->c.
            graphNet.Reconnect("a", "c", arrow);
            // Removing "c" also takes out every arrow that touches it, which here is the
            // reconnected a->c.
            graphNet.RemoveElements(new object[] { "c" });

            Assert.Equal(new[] { "a", "b" }, net.Nodes);
            Assert.Empty(net.Arrows);
            // Each entry is the event type plus the element's ToString, so arrows appear as
            // From->To. The removal reports the node and then its arrow, in the order the rule
            // collected them.
            Assert.Equal(new[] { "NodeAdded a", "NodeAdded b", "NodeAdded c", "ConnectionAdded a->b", "ConnectionReconnected a->c", "ElementsRemoved c", "ElementsRemoved a->c" },
                         listener.Events);
            // Six is the number of changes that succeeded: three adds, one connect, one reconnect
            // and one removal. The refused connect and the Can queries add nothing.
            Assert.Equal(6, listener.Operations);
        }

        [Fact]
        public void ARuleRefusesAContextWithoutTheGraphNetAndNamesIt()
        {
            // The rule is called directly with an empty parameter dictionary, so no graph net is
            // in the context.
            var result = new AddNodeRule().CheckCondition(GraphMediatorConstants.AddNodeContext, new ParameterDictionary());

            Assert.False(result.Succeeded);
            // The failure comes from ValidateContext, which AddNodeRule.CheckCondition returns
            // unchanged.
            Assert.Contains(GraphMediatorConstants.GraphNetParameter, result.Message);
        }
    }

    /// <summary>
    /// The edge type of ListNet. ToString gives the "From-&gt;To" text that appears in the
    /// listener's event log.
    /// </summary>
    public sealed class Arrow
    {
        public string From { get; set; }
        public string To { get; set; }

        public override string ToString() { return From + "->" + To; }
    }

    /// <summary>
    /// The managed net itself. The lists are public fields so the rules and the assertions read and
    /// change them directly; readonly fixes only the list references, not their contents.
    /// </summary>
    public sealed class ListNet
    {
        public readonly List<string> Nodes = new List<string>();
        public readonly List<Arrow> Arrows = new List<Arrow>();
    }

    /// <summary>
    /// Registers this adapter under test.listGraphNet, the adapterId that AdapterXml names.
    /// </summary>
    [LogicalNet("test.listGraphNet", "test.bundle", typeof(ListGraphNet))]
    public sealed class ListGraphNet : GraphNet
    {
        private ListNet m_Net;

        public ListGraphNet(ILogProvider logProvider, IRuleEngine ruleEngine) : base(logProvider, ruleEngine) { }

        /// <summary>
        /// ConnectRule adds a new arrow without looking for an existing one between the same nodes,
        /// so duplicate arrows are possible.
        /// </summary>
        public override bool HasUniqueConnections { get { return false; } }

        /// <summary>
        /// The cast throws InvalidCastException for any managed net other than a ListNet.
        /// </summary>
        protected override void DoConfigureManagedNet(object net) { m_Net = (ListNet)net; }

        public override object ManagedNet { get { return m_Net; } }

        /// <summary>
        /// Nodes and Edges return copies taken at the time of the call, so later changes to the
        /// lists do not show up in a collection already returned.
        /// </summary>
        public override Core.Utilities.IReadOnlyCollection<object> Nodes { get { return new ReadOnlyCollection<object>(m_Net.Nodes.Cast<object>().ToList()); } }

        public override Core.Utilities.IReadOnlyCollection<object> Edges { get { return new ReadOnlyCollection<object>(m_Net.Arrows.Cast<object>().ToList()); } }
    }

    /// <summary>
    /// Base class of the four rules: it targets string and reaches the ListNet through the graph
    /// net parameter of the context.
    /// </summary>
    public abstract class ListNetRule : GraphMediatorRule
    {
        public override System.Type TargetType { get { return typeof(string); } }

        protected static ListNet Net(IDictionary<string, IParameter> context)
        {
            // Throws when the context lacks the graph net parameter or when its managed net is not
            // a ListNet. This is why AddNodeRule validates the context before calling it.
            return (ListNet)context.GetValueForParameter<IGraphNet>(GraphMediatorConstants.GraphNetParameter).ManagedNet;
        }

        protected static RuleExecutionResult Done(object resultData)
        {
            // The graph net passes this data back to its caller; for a connect it is the new Arrow
            // that the test receives.
            return new RuleExecutionResult(true) { ResultData = resultData };
        }
    }

    [Rule("test.graph.addNode", "test.bundle", typeof(AddNodeRule), typeof(string))]
    public sealed class AddNodeRule : ListNetRule
    {
        public override string Id { get { return "test.graph.addNode"; } }

        /// <summary>
        /// A failed ValidateContext result is returned as it is. Otherwise the node is allowed only
        /// when its name is not yet in Nodes: after "a" is added, a second "a" gets false.
        /// </summary>
        public override IRuleExecutionResult CheckCondition(object target, IDictionary<string, IParameter> context)
        {
            var result = ValidateContext(context);
            return result.Succeeded ? new RuleExecutionResult(!Net(context).Nodes.Contains(context.GetValueForParameter<string>(GraphMediatorConstants.ElementParameter))) : result;
        }

        /// <summary>
        /// The condition is not checked again here; the name is appended as given.
        /// </summary>
        public override IRuleExecutionResult ExecuteAction(object target, IDictionary<string, IParameter> context)
        {
            var node = context.GetValueForParameter<string>(GraphMediatorConstants.ElementParameter);
            Net(context).Nodes.Add(node);
            return Done(node);
        }
    }

    [Rule("test.graph.connect", "test.bundle", typeof(ConnectRule), typeof(string))]
    public sealed class ConnectRule : ListNetRule
    {
        public const string SelfConnection = "A node cannot be connected to itself.";

        public override string Id { get { return "test.graph.connect"; } }

        /// <summary>
        /// Compares the names with string ==, so equal text is refused, and a null source with a
        /// null destination is refused too. Unlike AddNodeRule, this rule does not call
        /// ValidateContext.
        /// </summary>
        public override IRuleExecutionResult CheckCondition(object target, IDictionary<string, IParameter> context)
        {
            return context.GetValueForParameter<string>(GraphMediatorConstants.SourceParameter) == context.GetValueForParameter<string>(GraphMediatorConstants.DestinationParameter)
                       ? new RuleExecutionResult(false, SelfConnection, null, RuleSeverity.Error)
                       : RuleExecutionResult.Success;
        }

        public override IRuleExecutionResult ExecuteAction(object target, IDictionary<string, IParameter> context)
        {
            var arrow = new Arrow
                            {
                                From = context.GetValueForParameter<string>(GraphMediatorConstants.SourceParameter),
                                To = context.GetValueForParameter<string>(GraphMediatorConstants.DestinationParameter)
                            };
            Net(context).Arrows.Add(arrow);
            return Done(arrow);
        }
    }

    [Rule("test.graph.reconnect", "test.bundle", typeof(ReconnectRule), typeof(string))]
    public sealed class ReconnectRule : ListNetRule
    {
        public override string Id { get { return "test.graph.reconnect"; } }

        /// <summary>
        /// Contains uses reference equality because Arrow does not override Equals, so a different
        /// Arrow with the same ends is not found and the reconnect is refused.
        /// </summary>
        public override IRuleExecutionResult CheckCondition(object target, IDictionary<string, IParameter> context)
        {
            return new RuleExecutionResult(Net(context).Arrows.Contains(context.GetValueForParameter<Arrow>(GraphMediatorConstants.EdgeParameter)));
        }

        public override IRuleExecutionResult ExecuteAction(object target, IDictionary<string, IParameter> context)
        {
            // The arrow changes in place and keeps its position in Arrows.
            var arrow = context.GetValueForParameter<Arrow>(GraphMediatorConstants.EdgeParameter);
            arrow.From = context.GetValueForParameter<string>(GraphMediatorConstants.SourceParameter);
            arrow.To = context.GetValueForParameter<string>(GraphMediatorConstants.DestinationParameter);
            return Done(arrow);
        }
    }

    [Rule("test.graph.removeElements", "test.bundle", typeof(RemoveElementsRule), typeof(string))]
    public sealed class RemoveElementsRule : ListNetRule
    {
        public override string Id { get { return "test.graph.removeElements"; } }

        public override IRuleExecutionResult CheckCondition(object target, IDictionary<string, IParameter> context)
        {
            // Removal is never refused.
            return RuleExecutionResult.Success;
        }

        /// <summary>
        /// Each element is cast to string by the foreach, so a non-string element such as an Arrow
        /// throws InvalidCastException. For each node the rule records the node and then the arrows
        /// that touch it. AddRange enumerates those arrows before RemoveAll deletes them. Removing
        /// "c" with a-&gt;c present gives ["c", a-&gt;c]. A name that is not in Nodes is still
        /// recorded. An arrow between two listed nodes is recorded only once, because the first
        /// node's pass removes it.
        /// </summary>
        public override IRuleExecutionResult ExecuteAction(object target, IDictionary<string, IParameter> context)
        {
            var net = Net(context);
            var removed = new List<object>();
            foreach (string node in context.GetValueForParameter<IEnumerable<object>>(GraphMediatorConstants.ElementsParameter))
            {
                net.Nodes.Remove(node);
                removed.Add(node);
                removed.AddRange(net.Arrows.Where(a => a.From == node || a.To == node));
                net.Arrows.RemoveAll(a => a.From == node || a.To == node);
            }
            return Done(removed);
        }
    }

    /// <summary>
    /// Every change callback records its event in the same way; ProcessStack only counts how often
    /// it is called.
    /// </summary>
    public sealed class RecordingListener : IGraphNetEventListener
    {
        public readonly List<string> Events = new List<string>();
        public int Operations;

        /// <summary>
        /// For example, adding node "a" produces "NodeAdded a".
        /// </summary>
        private void Record(GraphNetChangedEventArgs e) { Events.Add(e.ChangedEventType + " " + e.Element); }

        public void NodeAdded(object sender, GraphNetChangedEventArgs e) { Record(e); }
        public void ConnectionAdded(object sender, GraphNetChangedEventArgs e) { Record(e); }
        public void NodeRemoved(object sender, GraphNetChangedEventArgs e) { Record(e); }
        public void ConnectionRemoved(object sender, GraphNetChangedEventArgs e) { Record(e); }
        public void ConnectionReconnected(object sender, GraphNetChangedEventArgs e) { Record(e); }
        public void ElementModified(object sender, GraphNetChangedEventArgs e) { Record(e); }
        public void ElementsRemoved(object sender, GraphNetChangedEventArgs e) { Record(e); }
        public void ExtensionObjectAdded(object sender, GraphNetChangedEventArgs e) { Record(e); }
        public void ProcessStack() { Operations++; }
    }
}

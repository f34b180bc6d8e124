/*
 * Registers through attributes a graph net over a List<string>, a graphical controller, a
 * graphical object factory and an editor view, all for the editor tests. The ids in TestBundle
 * link these classes to the configuration that names them. TestNet has nodes but no edges. The
 * controller's overrides do nothing, and the factory returns null for every request.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Ixvivex.Core.Runtime;
using Ixvivex.Core.Utilities;
using Ixvivex.GraphMediator.UI.Configuration;
using Ixvivex.Rules;
using Ixvivex.UI.Workbench;

// A graph net over a list of node names, with the controller, object factory and editor view its
// editor configuration (bundle.xml) names, as a product registers them.
namespace Ixvivex.GraphMediator.UI.Tests
{
    /// <summary>
    /// These ids must match the ones used in the attributes below and in bundle.xml.
    /// </summary>
    public static class TestBundle
    {
        public const string Id = "ixvivex.graphMediator.ui.tests";
        public const string NetId = "ixvivex.graphMediator.ui.tests.net";
        public const string EditorViewId = "ixvivex.graphMediator.ui.tests.editorView";
    }

    [LogicalNet(TestBundle.NetId, TestBundle.Id, typeof(TestNet))]
    public sealed class TestNet : GraphNet
    {
        private List<string> m_Net;

        public TestNet(ILogProvider logProvider, IRuleEngine ruleEngine) : base(logProvider, ruleEngine) { }

        public override bool HasUniqueConnections { get { return false; } }

        /// <summary>
        /// The cast requires a List&lt;string&gt;, which is what EditorTests configures the net
        /// with.
        /// </summary>
        protected override void DoConfigureManagedNet(object net) { m_Net = (List<string>)net; }

        public override object ManagedNet { get { return m_Net; } }

        /// <summary>
        /// Each call returns a new copy of the list, so later changes are not reflected in an
        /// earlier result.
        /// </summary>
        public override Core.Utilities.IReadOnlyCollection<object> Nodes { get { return new ReadOnlyCollection<object>(m_Net.Cast<object>().ToList()); } }

        /// <summary>
        /// Always an empty edge collection, built fresh on each call.
        /// </summary>
        public override Core.Utilities.IReadOnlyCollection<object> Edges { get { return new ReadOnlyCollection<object>(new List<object>()); } }
    }

    [GraphicalController("ixvivex.graphMediator.ui.tests.controller", TestBundle.Id, typeof(TestController))]
    public sealed class TestController : GraphicalController
    {
        public TestController(IExtensionRegistry extensionRegistry) : base(extensionRegistry) { }

        /// <summary>
        /// Returns no graphical objects for an added node.
        /// </summary>
        protected override IEnumerable<IGraphicalObject> SingleNodeAdded(object node, PointF position, SizeF size) { return new IGraphicalObject[0]; }

        protected override void HandleSingleNodeAdded(object element) { }

        protected override void HandleElementRemoved(object element) { }

        protected override void RemoveFromDocument(IEnumerable<object> elements) { }

        protected override void HandleConnectionAdded(object element) { }

        protected override void ConnectArrow(IGraphicalObject graphicalObject, object from, object to) { }

        protected override void AddToDocument(IGraphicalObject graphicalObject) { }
    }

    [GraphicalObjectFactory("ixvivex.graphMediator.ui.tests.factory", TestBundle.Id, typeof(TestObjectFactory))]
    public sealed class TestObjectFactory : IGraphicalObjectFactory
    {
        /// <summary>
        /// All three members return null, whatever they are asked for.
        /// </summary>
        public IGraphicalObject CreateGraphicalObjectFor(object logicalObject) { return null; }

        public IGraphicalObject CreateGraphicalObject(Type logicalType) { return null; }

        public object CreateFigure(string figureId) { return null; }
    }

    /// <summary>
    /// The editor view of the test net (registered as a workbench view in bundle.xml).
    /// </summary>
    public sealed class TestEditorView : UserControl, IView, IGraphNetEditor
    {
        /// <summary>
        /// Set only through Configure(IViewPart).
        /// </summary>
        public IViewPart OwningViewPart { get; private set; }

        public void Configure(IViewPart owningViewPart) { OwningViewPart = owningViewPart; }

        /// <summary>
        /// The view control itself is the widget that the workbench shows.
        /// </summary>
        public Control Widget { get { return this; } }

        public IGraphicalDocument GraphicalDocument { get; private set; }

        public IGraphicalController GraphicalController { get; private set; }

        public IGraphicalObjectFactory GraphicalFactory { get; private set; }

        /// <summary>
        /// The controller stored here is the one EditorTests reads to compare graph nets.
        /// </summary>
        public void Configure(IGraphicalController cfg) { GraphicalController = cfg; }

        public void Configure(IGraphicalObjectFactory cfg) { GraphicalFactory = cfg; }

        public void Configure(IGraphicalDocument cfg) { GraphicalDocument = cfg; }
    }
}

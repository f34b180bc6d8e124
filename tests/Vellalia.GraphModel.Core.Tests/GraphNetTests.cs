/*
 * Checks GraphNet's listener notifications and its guards, using stub nodes and arrows. For each
 * call, the recording listener stores the element's id, the node and edge counts it sees in the
 * net at that moment, and the arrow's endpoints. The expected strings therefore show whether the
 * net changes before or after it notifies.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Vellalia.Core.Logging;
using Vellalia.GraphModel.Core;
using Xunit;

namespace Vellalia.GraphModel.Core.Tests
{
    public class GraphNetTests
    {
        private class Node : IGraphNode
        {
            public int Id { get; set; }
            public IGraphNet Parent { get; set; }
            public IGraphNet Subnet { get; set; }
            public string Text { get; set; }
            /// <summary>
            /// Compartments play no part in these tests, so both stubs return an empty array.
            /// </summary>
            public IEnumerable<INodeCompartment> Compartments { get { return new INodeCompartment[0]; } }
        }

        private class Arrow : IGraphArrow
        {
            public int Id { get; set; }
            public IGraphNet Parent { get; set; }
            public IGraphNode FromNode { get; set; }
            public IGraphNode ToNode { get; set; }
            public IEnumerable<IArrowCompartment> Compartments { get { return new IArrowCompartment[0]; } }
        }

        // Records each call with what the net held at that moment.
        private class Listener : IGraphNetEventListener
        {
            public readonly List<string> Calls = new List<string>();

            public void NodeAdded(object sender, GraphNetChangedEventArgs e) { Record("NodeAdded", sender, e); }
            public void ConnectionAdded(object sender, GraphNetChangedEventArgs e) { Record("ConnectionAdded", sender, e); }
            public void NodeRemoved(object sender, GraphNetChangedEventArgs e) { Record("NodeRemoved", sender, e); }
            public void ConnectionRemoved(object sender, GraphNetChangedEventArgs e) { Record("ConnectionRemoved", sender, e); }
            public void ConnectionReconnected(object sender, GraphNetChangedEventArgs e) { Record("ConnectionReconnected", sender, e); }

            private void Record(string call, object sender, GraphNetChangedEventArgs e)
            {
                var net = (IGraphNet)sender;
                var arrow = e.Element as IGraphArrow;
                // The sender is cast to IGraphNet, so the test relies on the net passing itself as
                // sender. Null endpoints print as empty, which gives '->'.
                Calls.Add(string.Format("{0} {1} nodes={2} edges={3}{4}", call, e.Element.Id, net.Nodes.Count(), net.Edges.Count(),
                    arrow == null ? "" : string.Format(" {0}->{1}", arrow.FromNode?.Id, arrow.ToNode?.Id)));
            }
        }

        [Fact]
        public void AddConnectReconnectRemove_NotifiesListeners()
        {
            var net = new GraphNet(new NullLog());
            var listener = new Listener();
            net.RegisterEventListener(listener);
            var a = new Node { Id = 1 };
            var b = new Node { Id = 2 };
            var c = new Node { Id = 3 };
            var arrow = new Arrow { Id = 10 };

            net.AddNode(a);
            net.AddNode(b);
            net.AddNode(c);
            // Each listener call comes after the change. For example, ConnectionAdded already
            // counts one edge running 1->2, and NodeRemoved 2 already sees two nodes.
            net.Connect(a, b, arrow);
            net.Reconnect(a, c, arrow);
            // Removing the connection is expected to clear both ends of the arrow before listeners
            // hear of it, hence '->' with no ids.
            net.RemoveConnection(arrow);
            net.RemoveNode(b);
            // After unregistering, removing node 3 records no call, which is why the list ends at
            // NodeRemoved 2 while the net keeps only node 1.
            net.UnregisterEventListener(listener);
            net.RemoveNode(c);

            Assert.Equal(new[]
            {
                "NodeAdded 1 nodes=1 edges=0",
                "NodeAdded 2 nodes=2 edges=0",
                "NodeAdded 3 nodes=3 edges=0",
                "ConnectionAdded 10 nodes=3 edges=1 1->2",
                "ConnectionReconnected 10 nodes=3 edges=1 1->3",
                "ConnectionRemoved 10 nodes=3 edges=0 ->",
                "NodeRemoved 2 nodes=2 edges=0",
            }, listener.Calls);
            Assert.Equal(new IGraphNode[] { a }, net.Nodes);
        }

        [Fact]
        public void Guards_RefuseWrongUse_AndRaiseEventsOffIsSilent()
        {
            var net = new GraphNet(new NullLog());
            var listener = new Listener();
            net.RegisterEventListener(listener);
            var a = new Node { Id = 1 };
            var outside = new Node { Id = 2 };
            var arrow = new Arrow { Id = 10 };

            // With RaiseEvents off the add happens silently. So the listener's empty list at the
            // end also shows that none of the refused calls below raised an event.
            net.RaiseEvents = false;
            net.AddNode(a);
            net.RaiseEvents = true;

            // Each guard throws ArgumentException: adding a node twice, removing or connecting a
            // node not in the net, removing an unconnected arrow and unregistering an unknown
            // listener.
            Assert.Throws<ArgumentException>(() => net.AddNode(a));
            Assert.Throws<ArgumentException>(() => net.RemoveNode(outside));
            Assert.Throws<ArgumentException>(() => net.Connect(a, outside, arrow));
            Assert.Throws<ArgumentException>(() => net.Reconnect(outside, a, arrow));
            Assert.Throws<ArgumentException>(() => net.RemoveConnection(arrow));
            Assert.Throws<ArgumentException>(() => net.UnregisterEventListener(new Listener()));
            // The refused Connect and Reconnect left the arrow untouched.
            Assert.Null(arrow.FromNode);
            Assert.Empty(listener.Calls);
        }
    }
}

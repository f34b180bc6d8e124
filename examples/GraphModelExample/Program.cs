/*
 * Drives a GraphNet through a full change cycle. Two nodes are added and joined by one arrow, the
 * arrow is reconnected with its ends swapped, and then the arrow and one node are removed. The
 * registered listener prints the element id for each event it receives, so the output shows which
 * calls raise which notifications.
 */
using System;
using System.Collections.Generic;
using Vellalia.Core.Logging;
using Vellalia.GraphModel.Core;

namespace GraphModelExample
{
    /// <summary>
    /// Builds a small net of two nodes joined by one arrow and prints each change a listener hears.
    /// </summary>
    internal static class Program
    {
        private class Node : IGraphNode
        {
            public int Id { get; set; }
            public IGraphNet Parent { get; set; }
            public IGraphNet Subnet { get; set; }
            public string Text { get; set; }
            /// <summary>
            /// Returns a new empty array on each read, so these nodes have no compartments.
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

        private class ConsoleListener : IGraphNetEventListener
        {
            public void NodeAdded(object sender, GraphNetChangedEventArgs e) { Console.WriteLine("Node {0} added", e.Element.Id); }
            public void ConnectionAdded(object sender, GraphNetChangedEventArgs e) { Console.WriteLine("Arrow {0} connected", e.Element.Id); }
            public void NodeRemoved(object sender, GraphNetChangedEventArgs e) { Console.WriteLine("Node {0} removed", e.Element.Id); }
            public void ConnectionRemoved(object sender, GraphNetChangedEventArgs e) { Console.WriteLine("Arrow {0} removed", e.Element.Id); }
            public void ConnectionReconnected(object sender, GraphNetChangedEventArgs e) { Console.WriteLine("Arrow {0} reconnected", e.Element.Id); }
        }

        private static void Main()
        {
            // The net gets a NullLog. The listener is registered before the first change so it
            // receives every event that follows.
            var net = new GraphNet(new NullLog());
            net.RegisterEventListener(new ConsoleListener());

            var source = new Node { Id = 1, Text = "Source" };
            var sink = new Node { Id = 2, Text = "Sink" };
            var arrow = new Arrow { Id = 3 };
            net.AddNode(source);
            net.AddNode(sink);
            // The caller supplies the arrow object. Reconnect below passes the same arrow instance
            // with the two nodes swapped.
            net.Connect(source, sink, arrow);
            net.Reconnect(sink, source, arrow);
            net.RemoveConnection(arrow);
            net.RemoveNode(sink);
        }
    }
}

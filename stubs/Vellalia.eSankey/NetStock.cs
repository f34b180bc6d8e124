// Stand-in for Vellalia.eSankey.Net.NetStock of the e!Sankey host program: a stock compartment of a
// process node, holding an entry in a unit.
using System.Drawing;
using Vellalia.eSankey.Model;
using Vellalia.GraphModel.Core;

namespace Vellalia.eSankey.Net
{
    public class NetStock : INodeCompartment
    {
        public Entry Entry { get; set; }

        public Unit Unit { get; set; }

        public double Value { get; set; }

        public Brush Color { get; set; }

        public bool Visible { get; set; }

        public bool IsCutOff { get; set; }

        public string Text { get; set; }

        public double FixExtent { get; set; }

        public double ProportionalExtentInput { get; set; }

        public double ProportionalExtentOutput { get; set; }
    }
}

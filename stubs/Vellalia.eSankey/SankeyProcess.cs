// Stand-in for Vellalia.Sankey.Model.SankeyProcess of the e!Sankey host program: a process node of
// the diagram, with its title and its compartments.
using System.Collections.Generic;
using Northwoods.Go;
using Vellalia.GraphModel.Core;

namespace Vellalia.Sankey.Model
{
    public class SankeyProcess : GoObject
    {
        public string Text { get; set; }

        public List<INodeCompartment> Compartments { get; } = new List<INodeCompartment>();
    }
}

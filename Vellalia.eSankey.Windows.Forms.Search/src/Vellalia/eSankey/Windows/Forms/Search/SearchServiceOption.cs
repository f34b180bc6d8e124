using System.Collections.Generic;
using Northwoods.Go;

namespace Vellalia.eSankey.Windows.Forms.Search
{
    /// <summary>
    /// What to search for and where: the search string, whether case is ignored, and the diagram
    /// objects the providers look through.
    /// </summary>
    public class SearchServiceOption
    {
        public IEnumerable<GoObject> GraphicalObjects { get; set; }

        public string SearchString { get; set; }

        public bool IgnoreCase { get; set; }
    }
}

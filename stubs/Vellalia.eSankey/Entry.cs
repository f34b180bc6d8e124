// Stand-in for the catalogue entry (material, energy, ...) of the e!Sankey host program's model, as
// NetStock.Entry gives it.
namespace Vellalia.eSankey.Model
{
    public class Entry
    {
        public string Name { get; set; }
    }
}

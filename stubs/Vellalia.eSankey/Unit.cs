// Stand-in for the unit of the e!Sankey host program's model, as NetStock.Unit gives it.
namespace Vellalia.eSankey.Model
{
    public class Unit
    {
        public string Name { get; set; }
    }
}

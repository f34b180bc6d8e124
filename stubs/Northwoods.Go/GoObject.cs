// Stand-in for Northwoods.Go.GoObject of GoDiagram: the base of every object in a diagram.
namespace Northwoods.Go
{
    public class GoObject
    {
    }
}

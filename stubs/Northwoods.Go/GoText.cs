// Stand-in for Northwoods.Go.GoText of GoDiagram: a text object in a diagram.
namespace Northwoods.Go
{
    public class GoText : GoObject
    {
        public string Text { get; set; }
    }
}

/*
 * Node is another name for Other, and both have the value 0.
 */
namespace Vellalia.eSankey.Calculation.UI.Calculation
{
  public enum NodeType
  {
    Other,
    Connection,
    Place,
    Node = Other,
    Stock
  }
}

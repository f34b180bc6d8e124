/*
 * Kinds of node change: inserted, removed, link updated and value changed.
 */
namespace Vellalia.eSankey.Calculation.UI.Dialogs
{
  public enum NodeUpdateModes
  {
    Inserted,
    Removed,
    LinkUpdated,
    ValueChanged
  }
}

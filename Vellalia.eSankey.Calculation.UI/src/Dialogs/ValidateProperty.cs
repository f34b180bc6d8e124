/*
 * Callback that takes a property bag, a reference object and a value, and returns an object.
 */
namespace Vellalia.eSankey.Calculation.UI.Dialogs
{
  public delegate object ValidateProperty(CustomClass propertyBag, object referenceObject, object propertyValue);
}

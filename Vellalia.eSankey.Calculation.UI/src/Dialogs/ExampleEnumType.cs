/*
 * Three sample values with the explicit numbers 0, 1 and 2.
 */
namespace Vellalia.eSankey.Calculation.UI.Dialogs
{
  public enum ExampleEnumType
  {
    Enum1 = 0,
    Enum2 = 1,
    Enum3 = 2
  }
}

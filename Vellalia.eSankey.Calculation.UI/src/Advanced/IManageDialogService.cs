/*
 * Lets internal startup code switch the dialog service on through Enable.
 */
namespace Vellalia.eSankey.Calculation.UI.Advanced
{
  internal interface IManageDialogService
  {
    void Enable();
  }
}

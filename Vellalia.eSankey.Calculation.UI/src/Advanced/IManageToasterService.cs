/*
 * Internal switch for the toaster service; ToasterService ignores calls until Enable runs.
 */
namespace Vellalia.eSankey.Calculation.UI.Advanced
{
  internal interface IManageToasterService
  {
    void Enable();
  }
}

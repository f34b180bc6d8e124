/*
 * The public toast API. ToasterService implements it and ignores calls until it is enabled.
 */
using Vellalia.eSankey.Calculation.UI.Advanced;

namespace Vellalia.eSankey.Calculation.UI
{
  public interface IToasterService
  {
    void ShowSuccess(ToasterConfiguration configuration);
    void ShowError(ToasterConfiguration configuration);
    void ResetAll();
  }
}

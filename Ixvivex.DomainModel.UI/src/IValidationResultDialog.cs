using Ixvivex.UI.Dialogs;

namespace Ixvivex.DomainModel.UI
{
  /// <summary>
  /// A dialog that lists the invalid values of a domain instance, one row per value.
  /// </summary>
  public interface IValidationResultDialog : IDialog
  {
    void AddInvalidValue(string propertyName, string message);
  }
}

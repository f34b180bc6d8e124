using Ixvivex.Core.Runtime;
using Ixvivex.UI.Dialogs;

namespace Ixvivex.DomainModel.UI
{
  /// <summary>
  /// The content of a dialog that enters the values of a new domain instance. It is configured
  /// with the fresh instance the values go to.
  /// </summary>
  public interface ICreateDomainInstanceDialog<TInstance> : IDialogAware, IConfigurable<TInstance>
  {
    TInstance DomainInstance { get; }

    /// <summary>
    /// Clears the entered values, so that another instance can be entered.
    /// </summary>
    void Clear();
  }
}

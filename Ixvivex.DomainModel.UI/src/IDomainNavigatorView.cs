using System.Windows.Forms;
using Ixvivex.UI.Navigator;

namespace Ixvivex.DomainModel.UI
{
  /// <summary>
  /// A view that shows the domain model stores, or the entities of one domain type, in a navigator.
  /// </summary>
  public interface IDomainNavigatorView
  {
    Control Widget { get; }

    INavigator Navigator { get; }
  }
}

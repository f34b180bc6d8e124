using Ixvivex.Core.Runtime;
using Ixvivex.UI;

namespace Ixvivex.DomainModel.UI
{
  /// <summary>
  /// Links the domain model to the user interface: a selection that holds a deleted item is
  /// cleared.
  /// </summary>
  public interface IDomainModelUserInterfaceLinkService : IService, ISelectionProvider
  {
  }
}

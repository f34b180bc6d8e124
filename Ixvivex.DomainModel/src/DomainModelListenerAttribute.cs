using System;
using Ixvivex.Core.Runtime;
using Ixvivex.Core.Utilities;

namespace Ixvivex.DomainModel
{
  ///<summary>
  /// Attribute used to define a domain model listener extension.
  ///</summary>
  public class DomainModelListenerAttribute : ExtensionAttribute
  {
    ///<summary>
    /// Create a new DomainModelListenerAttribute.
    ///</summary>
    ///<param name="id">DomainModelListener Id</param>
    ///<param name="bundleId">Id of bundle containing the extension element.</param>
    ///<param name="implementation">Implementation type for the extension element.</param>
    public DomainModelListenerAttribute([NotNull]string id, [NotNull]string bundleId, [NotNull]Type implementation)
      : base(id, bundleId, "ixvivex.domainModel.points.domainModelListeners", implementation)
      { }
  }
}

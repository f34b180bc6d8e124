/*
 * Registers an implementation under the connect-handler extension point that GraphicalController
 * loads when it is constructed.
 */
namespace Ixvivex.GraphMediator.UI
{
  using System;

  using Ixvivex.Core.Runtime;

  public class ConnectHandlerAttribute : ExtensionAttribute
  {
    public ConnectHandlerAttribute(string id, string bundleId, Type implementation)
      : base(id, bundleId, "ixvivex.graphMediator.connectHandlers", implementation)
    {
    }
  }
}

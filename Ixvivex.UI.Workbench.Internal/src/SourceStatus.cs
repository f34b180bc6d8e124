/*
 * Defines four source states, numbered explicitly from zero to three.
 */
using Ixvivex.Core.Runtime;

namespace Ixvivex.UI.Workbench.Internal
{
   internal enum SourceStatus
   {
      UserDefined    = 0,
      Default        = 1,
      DefaultDeleted = 2,
      SystemDummy    = 3
   }
}

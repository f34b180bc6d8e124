namespace Ixvivex.Core.Runtime.Internal.Commands
{
    /// <summary>
    /// Anchors the runtime's own assembly, e.g. for loading its embedded schemas.
    /// </summary>
    internal static class RuntimeConstants
    {
    }
}

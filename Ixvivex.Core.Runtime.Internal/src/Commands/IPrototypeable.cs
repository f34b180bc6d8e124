namespace Ixvivex.Core.Runtime.Internal.Commands
{
    /// <summary>
    /// An executable that can be told it is a prototype: an instance kept to answer enablement
    /// queries, not the one that runs.
    /// </summary>
    internal interface IPrototypeable
    {
        bool IsPrototypeInstance { get; set; }
    }
}

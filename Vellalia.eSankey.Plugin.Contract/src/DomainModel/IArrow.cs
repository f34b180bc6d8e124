/*
 * A named connection from the SourceNode process id to the TargetNode process id, identified by
 * its ArrowId.
 */
namespace Vellalia.eSankey.Plugin.Contract.DomainModel
{
    public interface IArrow
    {
        ArrowId Id { get; }
        ProcessId SourceNode { get; }
        ProcessId TargetNode { get; }

        string Name { get; }
    }
}

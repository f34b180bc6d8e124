/*
 * Pairs an editor id with a container id as read-only configuration.
 */
using Ixvivex.Core.Runtime.CodeAnalysis;

namespace Ixvivex.UI.Editors
{
    [Experimental("Needs review.")]
    public interface IEditorContainerAssociationConfiguration
    {
        string EditorId { get; }
        string ContainerId { get; }
    }
}

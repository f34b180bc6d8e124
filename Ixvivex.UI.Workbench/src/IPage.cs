/*
 * Experimental page that is configured with a workbench window and exposes the workbench parts it
 * contains.
 */
using System.Collections.Generic;
using Ixvivex.Core.Runtime;
using Ixvivex.Core.Runtime.CodeAnalysis;

namespace Ixvivex.UI.Workbench
{
    [Experimental]
    public interface IPage : IConfigurable<IWorkbenchWindow>
    {
        ICollection<IWorkbenchPart> ContainedParts { get; }
    }
}

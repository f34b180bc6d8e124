/*
 * Experimental, read-only placement of a part: its alignment, proportion and split direction.
 */
using Ixvivex.Core.Runtime.CodeAnalysis;

namespace Ixvivex.UI.Workbench
{
    [Experimental]
    public interface IPartLayout
    {
        Alignment Alignment { get; }
        double Proportion { get; }
        Direction Direction { get; }
    }
}

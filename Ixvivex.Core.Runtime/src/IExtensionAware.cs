/*
 * Takes an extension through Configure and exposes one as Extension.
 */
using Ixvivex.Core.Runtime.CodeAnalysis;

namespace Ixvivex.Core.Runtime
{
    [Experimental("Needs review.")]
    public interface IExtensionAware : IConfigurable<IExtension>
    {
        IExtension Extension { get; }
    }
}

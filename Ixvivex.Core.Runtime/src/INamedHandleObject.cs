/*
 * A string-identified handle with a Defined flag, a name and a description.
 */
using Ixvivex.Core.Runtime.CodeAnalysis;

namespace Ixvivex.Core.Runtime
{
    [Experimental("Needs review and documentation.")]
    public interface INamedHandleObject : IRuntimePart, IIdentifiable<string>
    {
        bool Defined { get; }

        string Name { get; }

        string Description { get; }
    }
}

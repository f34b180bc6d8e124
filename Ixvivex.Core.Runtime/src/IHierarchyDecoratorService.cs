/*
 * Gets children of an object, or checks for them, either with no restriction or limited by a
 * DecoratorSet argument.
 */
using System.Collections;

using Ixvivex.Core.Runtime.CodeAnalysis;
using Ixvivex.Core.Runtime.Filters;

namespace Ixvivex.Core.Runtime
{
    [Experimental("Needs review and refactoring.")]
    public interface IHierarchyDecoratorService
    {
        IEnumerable GetChildren(object decorated);

        IEnumerable GetChildren(object decorated, DecoratorSet decoratorSet);

        bool HasChildren(object decorated);

        bool HasChildren(object decorated, DecoratorSet decoratorSet);
    }
}

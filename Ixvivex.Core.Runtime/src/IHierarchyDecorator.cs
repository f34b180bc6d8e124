/*
 * Hierarchy Decorators extension contract: for objects of DecoratedType that CanDecorate accepts,
 * supplies children as a non-generic IEnumerable and a separate HasChildren check.
 */
using System;
using System.Collections.Generic;

using Ixvivex.Core.Runtime.CodeAnalysis;
using System.Collections;


namespace Ixvivex.Core.Runtime
{
    [Experimental("Needs review.")]
    [ExtensionContract(Constants.Points.HierarchyDecorators)]
    public interface IHierarchyDecorator : IRuntimePart, IIdentifiable<string>
    {
        Type DecoratedType { get; }

        bool CanDecorate(object decorated);

        IEnumerable GetChildren(object decorated);

        bool HasChildren(object decorated);
    }
}

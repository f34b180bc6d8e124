/*
 * Content provider that adds tree navigation: child checks on raw elements or on bindings, and
 * parent and child lookups that stay within one binding type.
 */
using System.Collections.Generic;
using System.ComponentModel;
using Ixvivex.Core.Runtime.CodeAnalysis;

namespace Ixvivex.UI.Viewers
{
    [Experimental("Needs review.")]
    public interface ITreeContentProvider : IContentProvider
    {
        bool HasChildren(object element);
        bool HasChildren<TContentBinding>(TContentBinding contentBinding)
            where TContentBinding : ICustomTypeDescriptor;

        /// <summary>
        /// Children and parent come back in the same TContentBinding type as the argument.
        /// </summary>
        IEnumerable<TContentBinding> GetChildren<TContentBinding>(TContentBinding parent)
            where TContentBinding : ICustomTypeDescriptor;
        TContentBinding GetParent<TContentBinding>(TContentBinding contentBinding)
            where TContentBinding : ICustomTypeDescriptor;
    }
}

/*
 * Runtime part that turns an element into content bindings, descriptor objects over its
 * properties, and reports their type through ContentBindingType.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using Ixvivex.Core.Runtime;
using Ixvivex.Core.Runtime.CodeAnalysis;

namespace Ixvivex.UI.Viewers
{
    [Experimental("Needs review.")]
    public interface IContentProvider : IRuntimePart
    {
        Type ContentBindingType { get; }

        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1004:GenericMethodsShouldProvideTypeParameter")]
        IEnumerable<T> GetContentBindings<T>(object element) where T: ICustomTypeDescriptor;
        IEnumerable<ICustomTypeDescriptor> GetContentBindings(object element);
    }
}

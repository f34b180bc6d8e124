/*
 * A property attached to an existing type from outside, contributed at the ExtendingProperties
 * extension point. GetValue and SetValue take the target component as an argument, ExtendedType
 * names the type it applies to, and PropertyType, IsReadOnly and Attributes describe the property.
 */
using System;
using System.Diagnostics.CodeAnalysis;

using Ixvivex.Core.Runtime.CodeAnalysis;

namespace Ixvivex.Core.Runtime
{
    [Stable("No changes expected in the near future.")]
    [ExtensionContract(Constants.Points.ExtendingProperties)]
    public interface IExtendingProperty
    {
        string Name { get; }

        [SuppressMessage("Microsoft.Performance", "CA1819:PropertiesShouldNotReturnArrays")]
        Attribute[] Attributes { get; }

        Type ExtendedType { get; }

        Type PropertyType { get; }

        bool IsReadOnly { get; }

        object GetValue(object component);

        void SetValue(object component, object value);
    }
}

using System;
using System.ComponentModel;

namespace Ixvivex.Core.Runtime
{
    /// <summary>
    /// Merges property descriptors of the same name into one.
    /// </summary>
    public interface IPropertyDescriptorMergeStrategy
    {
        PropertyDescriptorMergeDecision MergeDecision { get; set; }

        PropertyDescriptorCollection Merge(PropertyDescriptorCollection descriptors, Attribute[] filter, Type objectType);
    }
}

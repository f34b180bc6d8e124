/*
 * Pairs an attribute array with a property descriptor collection as one cache entry; being a
 * struct with public fields, it is copied by value on assignment.
 */
using System;
using System.ComponentModel;

namespace Ixvivex.GraphMediator.UI
{
    public struct MergedPropertyCollectionCacheItem
    {
        public Attribute[] Attributes;
        public PropertyDescriptorCollection PropertyCollection;

        public MergedPropertyCollectionCacheItem(Attribute[] attributes, PropertyDescriptorCollection propertyDescriptorCollection)
        {
            Attributes = attributes;
            PropertyCollection = propertyDescriptorCollection;
        }
    }
}

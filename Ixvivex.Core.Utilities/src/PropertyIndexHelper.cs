/*
 * Reorders property descriptors so that those with a PropertyIndexAttribute come first, in
 * ascending index order, followed by the rest in their original order. IsIndexedProperty does the
 * attribute lookup that SortByIndex uses to split the two groups.
 */
using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Collections.Generic;

namespace Ixvivex.Core.Utilities
{
   /// <summary>
   /// Describes helper class to work with PropertyIndex attribute.
   /// </summary>
   public static class PropertyIndexHelper
   {
      /// <summary>
      /// Sorts the properties by PropertyIndex attribute.
      /// </summary>
      /// <param name="properties">Properties collection.</param>
      /// <returns>Properties collection that was sorted by the PropertyIndex.</returns>
      public static PropertyDescriptorCollection SortByIndex(PropertyDescriptorCollection properties)
      {
         if (properties == null)
         {
            throw new ArgumentNullException("properties");
         }

         // The SortedList keeps indexed descriptors in ascending order, but its keys must be
         // unique, hence the probing below.
         SortedList<int,PropertyDescriptor> list = new SortedList<int, PropertyDescriptor>(Comparer<int>.Default); 
         List<PropertyDescriptor> initial = new List<PropertyDescriptor>(); 
         for (int i = 0; i < properties.Count; i++)
         {
            PropertyDescriptor pd = properties[i];
            PropertyIndexAttribute pia;
            if (IsIndexedProperty(pd, out pia))
            {
               if(!list.ContainsKey(pia.Index))
               {
                  list.Add(pia.Index, pd);
               }
               else
               {
                  // A taken index moves to the next free one above it; for example, indexes 2, 2,
                  // 3 in input order land at 2, 3, 4, so ties keep input order and can push later
                  // properties up.
                  int j = pia.Index;
                  do
                  {
                     j++;
                  } while (list.ContainsKey(j));
                  list.Add(j, pd);
               }  
            }
            else 
            {
               // Unindexed descriptors keep their input order, and a descriptor that appears twice
               // is added only once.
               if (!initial.Contains(pd))
               {
                  initial.Add(pd);
               }
            }
         }

         
         PropertyDescriptor[] sorted = new PropertyDescriptor[list.Count];
         list.Values.CopyTo(sorted, 0);

         // The indexed descriptors form the start of the collection, and Add then appends the
         // unindexed ones after them.
         PropertyDescriptorCollection result = new PropertyDescriptorCollection(sorted); 
         
         for(int i = 0; i < initial.Count; i++)
         {
            result.Add(initial[i]);
         }

         return result;
      }

      /// <summary>
      /// Determines whether a property is indexed
      /// </summary>
      /// <param name="descriptor">Property descriptor.</param>
      /// <param name="attr">PropertyIndex attribute.</param>
      /// <returns><b>true</b> if the property used PropertyIndex attribute, <b>false</b> otherwise.</returns>
      [SuppressMessage("Microsoft.Design", "CA1021:AvoidOutParameters", MessageId = "1#")]
      [SuppressMessage("Microsoft.Design", "CA1011:ConsiderPassingBaseTypesAsParameters")]
      public static bool IsIndexedProperty(PropertyDescriptor descriptor, out PropertyIndexAttribute attr)
      {
         if (descriptor == null)
         {
            throw new ArgumentNullException("descriptor");
         }

         // Looks up the attribute by type; the as cast leaves attr null when no
         // PropertyIndexAttribute comes back, and that null becomes the false result.
         attr = descriptor.Attributes[typeof(PropertyIndexAttribute)] as PropertyIndexAttribute;
         return(attr != null);
      }
   }
}

using System;
using System.ComponentModel;

namespace Ixvivex.Core.Utilities
{
   /// <summary>
   /// Annotates an object with index supposed to be used with [TypeConverter(typeof(ExpandableObjectConverter))]
   /// </summary>
   /// <seealso cref="TypeConverter"/>
   /// <seealso cref="ExpandableObjectConverter"/>
   [AttributeUsage(AttributeTargets.Property, AllowMultiple = true)]
   public sealed class PropertyIndexAttribute : Attribute
   {
      /// <summary>
      /// AllowMultiple permits the attribute more than once, but PropertyIndexHelper reads only one
      /// instance per property. Any int is accepted, and negative values sort first.
      /// </summary>
      private readonly int m_Index;

      /// <summary>
      /// Index of annotated item
      /// </summary>
      public int Index
      {
         get
         {
            return m_Index;
         }
      }

      /// <summary>
      /// Default constructor
      /// </summary>
      public PropertyIndexAttribute(int index)
      {
         m_Index = index;
      }
   }
}

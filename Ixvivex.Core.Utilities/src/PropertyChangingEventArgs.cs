using System;

namespace Ixvivex.Core.Utilities
{
   ///<summary>
   /// Class encapsulating arguments passed to property changing event
   ///</summary>
   public class PropertyChangingEventArgs : EventArgs
   {
      #region Private declarations (3)

      /// <summary>
      /// Derives from EventArgs and shares its name with
      /// System.ComponentModel.PropertyChangingEventArgs. A file that imports both namespaces must
      /// qualify which one it means. All three values are fixed at construction.
      /// </summary>
      private readonly string m_PropertyName;
      private readonly object m_OldValue;
      private readonly object m_NewValue;

      #endregion Private declarations

      #region Constructors (1)

      ///<param name="propertyName">Property name</param>
      ///<param name="oldValue">old (original) value</param>
      ///<param name="newValue">new value</param>
      public PropertyChangingEventArgs(string propertyName, object oldValue, object newValue)
      {
         m_PropertyName = propertyName;
         m_OldValue = oldValue;
         m_NewValue = newValue;
      }

      #endregion Constructors

      #region Properties (3)

      public object NewValue
      {
         get
         {
            return m_NewValue;
         }
      }

      public object OldValue
      {
         get
         {
            return m_OldValue;

         }
      }

      /// <summary>
      /// Gets the name of the property.
      /// </summary>
      public string PropertyName
      {
         get
         {
            return m_PropertyName;
         }
      }

      #endregion Properties
   }
}

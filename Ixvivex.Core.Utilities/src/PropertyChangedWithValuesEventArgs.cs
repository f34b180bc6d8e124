/*
 * Extends the standard property-changed event arguments with the old and new values as objects,
 * plus typed getters for them.
 */
using System.ComponentModel;

namespace Ixvivex.Core.Utilities
{
   public class PropertyChangedWithValuesEventArgs : PropertyChangedEventArgs
   {
      #region Private declarations (2)

      private readonly object m_OldValue;
      private readonly object m_NewValue;

      #endregion Private declarations


      /// <summary>
      /// Constructor
      /// </summary>
      public PropertyChangedWithValuesEventArgs(string propertyName, object oldValue, object newValue)
         : base(propertyName)
      {
         m_OldValue = oldValue;
         m_NewValue = newValue;
      }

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
      /// A null value yields default(T), for example 0 for int, instead of the
      /// NullReferenceException that unboxing null would raise; a non-null value of another type
      /// still throws InvalidCastException.
      /// </summary>
      public T GetNewValue<T>()
      {
         if (m_NewValue != null)
         {
            return (T)m_NewValue;
         }
         return default(T);
      }

      public T GetOldValue<T>()
      {
         if (m_OldValue != null)
         {
            return (T)m_OldValue;
         }
         return default(T);
      }
   }
}

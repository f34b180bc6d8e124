/*
 * Property-change event data that also carries the old and new values as objects. The generic
 * getters cast the values back to a typed form.
 */
using System.ComponentModel;

namespace Vellalia.Common.Core
{
    public class PropertyChangedWithValuesEventArgs : PropertyChangedEventArgs
    {
        private readonly object m_OldValue;
        private readonly object m_NewValue;

        public PropertyChangedWithValuesEventArgs(string propertyName, object oldValue, object newValue)
            : base(propertyName)
        {
            m_OldValue = oldValue;
            m_NewValue = newValue;
        }

        public object NewValue
        {
            get { return m_NewValue; }
        }

        public object OldValue
        {
            get { return m_OldValue; }
        }

        public T GetNewValue<T>()
        {
            // A null value gives default(T), so reading a null as int yields 0 instead of failing
            // on unboxing. A non-null value of another type throws InvalidCastException.
            if (m_NewValue == null) return default(T);
            return (T)m_NewValue;
        }

        public T GetOldValue<T>()
        {
            if (m_OldValue == null) return default(T);
            return (T)m_OldValue;
        }
    }
}

/*
 * Immutable event data naming a property along with its value before and after a pending change,
 * exposed as public readonly fields.
 */
using System;

namespace Vellalia.Common.Core
{
    public class PropertyChangingEventArgs : EventArgs
    {
        public readonly string PropertyName;
        public readonly object OldValue;
        public readonly object NewValue;

        public PropertyChangingEventArgs(string propertyName, object oldValue, object newValue)
        {
            PropertyName = propertyName;
            OldValue = oldValue;
            NewValue = newValue;
        }
    }
}

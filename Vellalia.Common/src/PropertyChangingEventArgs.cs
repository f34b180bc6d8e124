using System;

namespace Vellalia.Common
{
    /// <summary>
    /// Specialized <see cref="EventArgs"/>-derived class encapsulating <i>old</i> and <i>new</i> property values along with property name.
    /// </summary>
    public class PropertyChangingEventArgs : EventArgs
    {
        /// <summary>
        /// Name of the property whose value has been changed. It cannot be <see langword="null"/>.
        /// </summary>
        public readonly string PropertyName;

        /// <summary>
        /// Old value of the <see cref="PropertyName"/> property. It may be <see langword="null"/>.
        /// </summary>
        public readonly object OldValue;

        /// <summary>
        /// New value of the <see cref="PropertyName"/> property. It may be <see langword="null"/>.
        /// </summary>
        public readonly object NewValue;

        /// <summary>
        /// Constructor. Creates new <see cref="PropertyChangingEventArgs"/> object given property name and <i>old</i> and <i>new</i> values.
        /// </summary>
        /// <param name="propertyName">Name of property whose value has been changed. It cannot be <see langword="null"/>.</param>
        /// <param name="oldValue"><i>Old</i> value of the <paramref name="propertyName"/> property. It may be <see langword="null"/>.</param>
        /// <param name="newValue"><i>New</i> value of the <paramref name="propertyName"/> property. It may be <see langword="null"/>.</param>
        public PropertyChangingEventArgs(string propertyName, object oldValue, object newValue)
        {
            // The fields are readonly and set only here, so handlers cannot alter the values they
            // are passed.
            PropertyName = propertyName;
            OldValue = oldValue;
            NewValue = newValue;
        }
    }


}

namespace Ixvivex.Core.Utilities
{
    using System;

    /// <summary>
    /// Defines an interface that implementations can use to notify clients about value changes.
    /// </summary>
    public interface INotifyPropertyChangedWithValues
    {
        /// <summary>
        /// Occurs when a property value changes.
        /// </summary>
        /// <remarks>This event fires immediately <b>after</b> a property value has been changed.</remarks>
        event EventHandler<PropertyChangedWithValuesEventArgs> PropertyChangedWithValues;
    }
}

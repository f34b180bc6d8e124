/*
 * Declares one event whose arguments are PropertyChangedWithValuesEventArgs instances.
 */
using System;

namespace Vellalia.Common.Core
{
    public interface INotifyPropertyChangedWithValues
    {
        event EventHandler<PropertyChangedWithValuesEventArgs> PropertyChangedWithValues;
    }
}

/*
 * Combines editable-object transactions and property-change notification with a settable list
 * position.
 */
using System.ComponentModel;

namespace Vellalia.Common
{
    /// <summary>
    /// Interface IBindable
    /// </summary>
    public interface IBindable : IEditableObject, INotifyPropertyChanged
    {
        int ListIndex { get; set; }
    }
}

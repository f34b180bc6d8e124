using System.ComponentModel;

namespace Vellalia.Common.Core
{
    /// <summary>
    /// Editable, change-notifying item that keeps its own position in a list.
    /// </summary>
    public interface IBindable : IEditableObject, INotifyPropertyChanged
    {
        /// <summary>
        /// Index in a BindingList
        /// </summary>
        int ListIndex { get; set; }
    }

}

using System;
using System.Collections;
using System.ComponentModel;

namespace Ixvivex.UI
{
    /// <summary>
    /// Defines an interface for multi editable objects.
    /// 
    /// Normally an object can only be edited or viewed in a single instance.
    /// For example a list can only contain one selected object at a time.
    /// </summary>
    public interface IMultiEditableObject : 
        INotifyPropertyChanged,
        IDisposable
    {
        /// <summary>
        /// The name that is visible to the user.
        /// </summary>
        string DisplayName { get; }

        /// <summary>
        /// The number of objects that are in its selection.
        /// </summary>
        int Count { get; }
        
        /// <summary>
        /// true if it contains more than one object in its selection, otherwise false.
        /// </summary>
        bool IsMultiSelection { get; }

        /// <summary>
        /// Sets an enumeration of objects in its selection.
        /// </summary>
        /// <param name="objects">An enumeration of objects.</param>
        void SetSelection(IEnumerable objects);

        /// <summary>
        /// The type of the adapted object.
        /// </summary>
        Type AdaptedType { get; }

        /// <summary>
        /// The index/priority in a sequence of <see cref="IMultiEditableObject"/>s.
        /// Lower order indices are rendered before higher ones.
        /// </summary>
        int OrderIndex { get; }
    }
}

using System;
using System.ComponentModel;
using Ixvivex.Core.Runtime;
using Ixvivex.Core.Runtime.CodeAnalysis;
using Ixvivex.Persistence;

namespace Ixvivex.DomainModel.Default
{
    /// <summary>
    /// IDomainBase is the central interface used by Ixvivex.
    /// </summary>
    [TypeConverter(typeof(DomainBaseConverter))]
    [Experimental("Plans exist to make this interface obsolete. If you can please use IPersistable instead.")]
    public interface IDomainBase
        : INotifyPropertyChanged, IEditableObject,
          IPersistable, IDomainModelStoreAware, IChild, IDataErrorInfo, IComparable, IMutableIdentifiable<int>
    {
        /// <summary>
        /// All child objects this instance is holding in one IDomainCollection. 
        /// NOTE: CurrentConversation MUST BE COMMITED before this call.
        /// </summary>
        /// <remarks>
        /// Primarily used to send the object graph to webservice clients
        /// </remarks>
        /// <returns>IBindingList with child objects. If there are no children it still provides an initialized, empty IBindingList.</returns>
        [Browsable(false)]
        IBindingList Children { get; }

        /// <summary>
        /// Returns information about the instance. This information may not be unique in the system (use ToString for this).
        /// </summary>
        [Browsable(false)]
        string Info { get; }

        /// <summary>
        /// Like Info, but prefixed with the runtime type name.
        /// </summary>
        [Browsable(false)]
        string TypedInfo { get; }

        /// <summary>
        /// When false, change events and message bus updates are suppressed, but VirtualDomainBase
        /// still marks the object dirty.
        /// </summary>
        bool RaiseEvents { get; set; }

        /// <summary>
        /// True when storage holds references that block deletion. A transient object returns
        /// false.
        /// </summary>
        bool IsReferenced();
        bool HasChild();
        string FriendlyToString();

        /// <summary>
        /// Sets an error for the whole instance, kept apart from the per-column errors below.
        /// </summary>
        void SetError(string errorMessage);
        void RemoveError();

        void SetError(string columnName, string errorMessage);
        void RemoveError(string columnName);

        void ResetErrors();
    }
}

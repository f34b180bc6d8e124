namespace Ixvivex.Core.Utilities
{
    using System.ComponentModel;

    /// <summary>
    /// Defines a collection that supports sorting, filtering, binding, and change notification.
    /// </summary>
    public interface IBindingSource : IBindingListView, ICancelAddNew, ITypedList, ISupportInitializeNotification
    {
        /// <summary>
        /// Gets or sets a value indicating whether to raise list change events.
        /// </summary>
        /// <value>
        /// <c>True</c> if list change events should be raised; otherwise <c>False</c>.
        /// </value>
        bool RaiseListChangedEvents { get; set; }

        /// <summary>
        /// Gets a value indicating whether binding is currently suspended.
        /// </summary>
        /// <value>
        /// <c>True</c> if binding is suspended; otherwise <c>False</c>.
        /// </value>
        bool IsBindingSuspended { get; }

        /// <summary>
        /// Suspends the binding mechanism.
        /// </summary>
        void SuspendBinding();

        /// <summary>
        /// Resumes the binding mechanism.
        /// </summary>
        void ResumeBinding();

        /// <summary>
        /// Resets the binding mechanism.
        /// </summary>
        /// <param name="metadataChanged">
        /// Indicates whether the metadata has changed.
        /// </param>
        void ResetBindings(bool metadataChanged);
    }
}

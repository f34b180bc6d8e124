using System.ComponentModel;

namespace Vellalia.Common.Core
{
    /// <summary>
    /// Entry type for list change records.
    /// </summary>
    /// <typeparam name="T">The type of the tag object.</typeparam>
    public class ListChangedRecordEntry<T>
    {
        /// <summary>
        /// Both fields are set only in the constructors, so an entry never changes after creation.
        /// </summary>
        private readonly ListChangedEventArgs m_ListChangedEventArgs;
        private readonly T m_Tag;

        /// <summary>
        /// Initializes a new instance of the <see cref="ListChangedRecordEntry{T}"/>
        /// class.
        /// </summary>
        /// <param name="listChangedEventArgs">Event arguments that stem from the event
        ///                                    <see cref="SortedBindingList{T}.ListChanged"/>
        ///                                    .</param>
        public ListChangedRecordEntry(ListChangedEventArgs listChangedEventArgs)
        {
            // The event arguments are stored as passed; null is accepted and then returned by
            // ListChangedEventArgs.
            m_ListChangedEventArgs = listChangedEventArgs;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ListChangedRecordEntry{T}"/>
        /// class.
        /// </summary>
        /// <param name="listChangedEventArgs">Event arguments that stem from the event
        ///                                    <see cref="SortedBindingList{T}.ListChanged"/>
        ///                                    .</param>
        /// <param name="tag">Additional data that will not be saved but passed with
        ///                   <see cref="SortedBindingList{T}.ListChanged"/>.</param>
        public ListChangedRecordEntry(ListChangedEventArgs listChangedEventArgs, T tag)
            : this(listChangedEventArgs)
        {
            // The tag defaults to default(T) when the single-argument constructor is used.
            m_Tag = tag;
        }

        /// <summary>
        /// Gets the event arguments that stem from the event
        /// <see cref="SortedBindingList{T}.ListChanged"/>.
        /// </summary>
        /// <value>The list-changed event arguments.</value>
        public ListChangedEventArgs ListChangedEventArgs
        {
            get { return m_ListChangedEventArgs; }
        }

        /// <summary>
        /// Gets the additional data that will not be saved but passed with
        /// <see cref="SortedBindingList{T}.ListChanged"/>.
        /// </summary>
        /// <value>The tag.</value>
        public T Tag
        {
            get { return m_Tag; }
        }
    }
}

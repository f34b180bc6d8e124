/*
 * Change data with an added writable Cancel flag that starts false, which a handler may set and
 * the raiser can read back afterwards.
 */
namespace Ixvivex.Core.Utilities
{
	public class CollectionChangingEventArgs<T> : CollectionChangedEventArgs<T>
	{
		private bool m_Cancel = false;

		public CollectionChangingEventArgs(T item, CollectionChangeType changedType)
			: base(item, changedType)
		{ }

		public CollectionChangingEventArgs(CollectionChangeType changedType)
			: base(changedType)
		{ }

		public bool Cancel
		{
			set
			{
				m_Cancel = value;
			}
			get
			{
				return m_Cancel;
			}
		}
	}
}

using System;

namespace Ixvivex.UI.TableEditor.Grouping
{
	/// <summary>
	/// This class allows a delegate to be used as a grouping method for the Grouping TableEditor.
	/// </summary>
	public class DelegateGrouper : GroupingInfo
	{
		private readonly string m_Name;
		private readonly GroupingDelegate m_GroupingDelegate;

		public DelegateGrouper( GroupingDelegate @delegate, string name )
		{
			if( @delegate == null )
				throw new ArgumentNullException();

			m_Name = name;
			// If no name is given, the delegate's ToString is used instead. This is usually its
			// type name, so different unnamed groupers can share a name.
			if( name == null )
				m_Name = @delegate.ToString();

			m_GroupingDelegate = @delegate;
		}

		public override string ToString()
		{
			return m_Name;
		}

		public override object GetGroupValue(object row)
		{
			return m_GroupingDelegate( row );
		}

		public override object Clone()
		{
			// The copy reuses the same delegate instance, so any state captured by the delegate is
			// shared between clone and original.
			return new DelegateGrouper( m_GroupingDelegate, m_Name );
		}
	}
}

/*
 * Lets handlers inspect a group's items before its button paints and turn the button off through
 * Enabled.
 */
using System;
using System.Collections.Generic;

namespace Ixvivex.UI.TableEditor.Grouping
{
	public class GroupButtonPrePaintEventArgs : EventArgs
	{
		IEnumerable<object> m_GroupItems;

		public GroupButtonPrePaintEventArgs( bool enabled, IEnumerable<object> groupItems )
		{
			m_GroupItems = groupItems;
			Enabled = enabled;
		}

		public IEnumerable<object> GroupItems
		{
			get
			{
				// A null item list becomes an empty list on first read.
				if( m_GroupItems == null )
					m_GroupItems = new List<object>();
				return m_GroupItems;
			}
		}

		public bool Enabled { get; set; }
	}
}

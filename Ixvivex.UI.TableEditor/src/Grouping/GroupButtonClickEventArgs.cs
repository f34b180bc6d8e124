/*
 * Carries a group's items to GroupButtonClick handlers; the reference is set only by the
 * constructor.
 */
using System.Collections.Generic;

namespace Ixvivex.UI.TableEditor.Grouping
{
	using System;


	public class GroupButtonClickEventArgs : EventArgs
	{
		public IEnumerable<Object> GroupItems { get; private set; }

		public GroupButtonClickEventArgs( IEnumerable<object> groupItems )
		{
			this.GroupItems = groupItems;
		}
	}
}

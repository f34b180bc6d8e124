/*
 * Event data carrying one UserEditMode, fixed in the constructor, for the UserEditModeChanged
 * event.
 */
using System;

namespace Ixvivex.UI.PropertyEditor
{
	public sealed class UserEditModeChangedEventArgs : EventArgs
	{
		private readonly UserEditMode m_Mode;

		public UserEditModeChangedEventArgs(UserEditMode mode)
		{
			m_Mode = mode;
		}

		public UserEditMode Mode
		{
			get
			{
				return m_Mode;
			}
		}
	}
}

using System;

namespace Vellalia.SyntaxEditor
{
	/// <summary>
	/// Carries the new modified state of the editor content, true when there are unsaved changes.
	/// </summary>
	public class IsContentModifiedChangedEventArgs : EventArgs
	{
		/// <summary>
		/// Gets attribute and is <c>true</c> if content is modified, otherwise it is <c>false</c>.
		/// </summary>
		private bool m_IsContentModified;
		/// <summary>
		/// Gets attribute and is <c>true</c> if content is modified, otherwise it is <c>false</c>.
		/// </summary>
		public bool IsContentModified
		{
			get { return m_IsContentModified; }
			set { m_IsContentModified = value; }
		}

		public IsContentModifiedChangedEventArgs(bool contentIsModified)
		{
			this.IsContentModified = contentIsModified;
		}
	}
}

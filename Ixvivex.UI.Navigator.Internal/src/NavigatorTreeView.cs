/*
 * A double-buffered tree view that suspends painting while its parent form is being resized and
 * resumes it when the resize ends.
 */
using System;
using System.Windows.Forms;
using Ixvivex.Core.Runtime.CodeAnalysis;

namespace Ixvivex.UI.Navigator.Internal
{
	[Experimental("Attempt to overcome flickering bug.")]
	public sealed class NavigatorTreeView : TreeView
	{
		private Form m_Parent;

		public NavigatorTreeView(Form parent)
		{
			DoubleBuffered = true;
			ResizeRedraw = false;

			m_Parent = parent;
			m_Parent.ResizeBegin += parent_ResizeBegin;
			m_Parent.ResizeEnd += parent_ResizeEnd;
		}

		private void parent_ResizeEnd(object sender, EventArgs e)
		{
			EndUpdate();
		}

		private void parent_ResizeBegin(object sender, EventArgs e)
		{
			BeginUpdate();
		}

		/// <summary>
		/// The form's resize handlers are removed before base disposal, so the form no longer
		/// refers to this tree.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			m_Parent.ResizeBegin -= parent_ResizeBegin;
			m_Parent.ResizeEnd -= parent_ResizeEnd;
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			this.SuspendLayout();
			this.ResumeLayout(false);
		}
	}
}

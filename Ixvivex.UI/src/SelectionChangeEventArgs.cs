using System;
using Ixvivex.Core.Runtime.CodeAnalysis;

namespace Ixvivex.UI
{
	/// <summary>
	/// Event arguments for selection change events.
	/// </summary>
	[Experimental("Needs review and rethinking.")]
	public class SelectionChangeEventArgs : EventArgs
	{
		#region Fields
		private readonly ISelection m_Selection;
		private readonly ISelectionProvider m_SelectionProvider;
		#endregion

		/// <summary>
		/// Initializes a new instance of the <see cref="SelectionChangeEventArgs"/>
		/// class for the specified <paramref name="selectionProvider"/> with the
		/// <see cref="ISelection"/> object as its initial state.
		/// </summary>
		/// <exception cref="ArgumentNullException">
		/// Throws exception if any argument is null.
		/// </exception>
		/// <param name="selection">
		/// The initial selection.
		/// </param>
		/// <param name="selectionProvider">
		/// The selection provider that raised the event.
		/// </param>
		public SelectionChangeEventArgs(ISelection selection, ISelectionProvider selectionProvider)
		{
			// Both are required, so handlers can rely on non-null Selection and SelectionProvider.
			// An empty selection is passed as an EmptySelection, not as null.
			if (selection == null)
				throw new ArgumentNullException("selection");

			if (selectionProvider == null)
				throw new ArgumentNullException("selectionProvider");

			m_Selection = selection;
			m_SelectionProvider = selectionProvider;
		}

		/// <summary>
		/// The selection.
		/// </summary>
		public ISelection Selection
		{
			get { return m_Selection; }
		}

		/// <summary>
		/// The selection provider that raised the event.
		/// </summary>
		public ISelectionProvider SelectionProvider
		{
			get { return m_SelectionProvider; }
		}
	}
}

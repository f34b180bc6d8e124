using System;
using System.Collections;
using Ixvivex.Core.Runtime.CodeAnalysis;
using Ixvivex.Core.Runtime.Parameterization;

namespace Ixvivex.UI
{
	/// <summary>
	/// Represents a selection that contains a <see cref="ICollection"/>.
	/// </summary>
	[Experimental("Needs review and rethinking.")]
	public class StructuredSelection  : IStructuredSelection
	{
		#region Fields
		private ICollection m_SelectedElements;
		private bool m_Empty;
		#endregion

		/// <summary>
		/// Creates an <see cref="IParameter"/> instance that
		/// was configured with a <see cref="StructuredSelection"/>
		/// for the specified <paramref name="selectedElements"/> collection.
		/// </summary>
		/// <param name="selectedElements">The selected elements collection.</param>
		/// <returns>An instance of <see cref="IParameter"/> ready to be used by actions.</returns>
		public static IParameter CreateSelectionParameter(ICollection selectedElements)
		{
			// Uses the same "selection" parameter name as ObjectSelection, so
			// ObjectSelection.TryGetSelectedElements finds it.
			return new Parameter("selection", new StructuredSelection(selectedElements));
		}

		/// <summary>
		/// Creates an instance of <see cref="StructuredSelection"/> for
		/// the specified <paramref name="selectedElements"/> collection.
		/// </summary>
		/// <param name="selectedElements">The selected elements collection.</param>
		public StructuredSelection(ICollection selectedElements)
		{
			if (selectedElements == null)
				throw new ArgumentNullException("selectedElements");

			// The collection is kept by reference, so later additions show in SelectedElements.
			// Empty is fixed at construction and does not follow them.
			m_SelectedElements = selectedElements;

			// We are 'Empty' when we have an empty collection
			if (selectedElements.Count == 0)
				m_Empty = true;
		}

		#region IStructuredSelection Members
		/// <summary>
		/// Gets the selected elements.
		/// </summary>
		ICollection IStructuredSelection.SelectedElements
		{
			// Implemented explicitly, so it is reachable only through the interface types.
			get { return m_SelectedElements; }
		}

		/// <summary>
		/// Gets a value indicating whether this
		/// instance has a selection.
		/// </summary>
		bool ISelection.Empty
		{
			get { return m_Empty; }
		}
		#endregion
	}
}

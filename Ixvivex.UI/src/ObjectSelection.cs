using System;
using System.Collections;
using System.Globalization;
using Ixvivex.Core.Runtime;
using Ixvivex.Core.Runtime.CodeAnalysis;
using Ixvivex.Core.Runtime.Parameterization;

namespace Ixvivex.UI
{
	/// <summary>
	/// Represents a selection that contains an object.
	/// </summary>
	[Stable]
	public class ObjectSelection : IObjectSelection
	{
		#region Fields
		private readonly object m_Element;
		#endregion

		/// <summary>
		/// Creates an <see cref="IParameter"/> instance that
		/// was configured with a <see cref="ObjectSelection"/>
		/// for the specified <paramref name="selectedObject"/>.
		/// </summary>
		/// <param name="selectedObject">The object to select.</param>
		/// <returns>An instance of <see cref="IParameter"/> ready to be used by actions.</returns>
		public static IParameter CreateSelectionParameter(object selectedObject)
		{
			// "selection" is the parameter name that the TryGetSelectedElement methods look up.
			return new Parameter("selection", new ObjectSelection(selectedObject));
		}

		/// <summary>
		/// Allows to retrieve a object from a selection stored
		/// in the <see cref="IExecutionArguments"/>.
		/// </summary>
		/// <typeparam name="T">The expected type of the element.</typeparam>
		/// <param name="arguments">The arguments to search the selection in.</param>
		/// <param name="selectedElement">
		/// The output parameter containing the selected element.
		/// </param>
		/// <returns>
		/// True if found a ObjectSelection that contains the expected type.
		/// </returns>
		public static bool TryGetSelectedElement<T>(IExecutionArguments arguments, out T selectedElement)
			where T : class
		{
			object o;
			if (TryGetSelectedElement(arguments, out o))
			{
				// A selection whose element is null or not a T gives false with a null output.
				selectedElement = o as T;
				return selectedElement != null;
			}
			selectedElement = null;
			return false;
		}

		/// <summary>
		/// Allows to retrieve a object from a selection
		/// stored in the <see cref="IExecutionArguments"/>.
		/// </summary>
		/// <param name="arguments">The arguments to search the selection in.</param>
		/// <param name="selectedElement">
		/// The output parameter containing the selected element.
		/// </param>
		/// <returns>True if found a ObjectSelection that contains an object.</returns>
		public static bool TryGetSelectedElement(IExecutionArguments arguments, out object selectedElement)
		{
			selectedElement = null;
			IParameter o;
			// Only IObjectSelection values count here. A StructuredSelection under "selection"
			// gives false.
			if (!arguments.TryGetParameter("selection", out o))
				return false;

			IObjectSelection os;
			if ((os = o.Value as IObjectSelection) != null)
			{
				// Returns true even when the element is null, as for an empty ObjectSelection.
				selectedElement = os.SelectedElement;
				return true;
			}

			return false;
		}

		/// <summary>
		/// Allows to retrieve a collection of objects from a
		/// selection stored in the <see cref="IExecutionArguments"/>.
		/// </summary>
		/// <param name="arguments">The arguments to search the selection in.</param>
		/// <param name="selectedElements">
		/// The output parameter containing the selected elements.
		/// </param>
		/// <returns>True if found a selection that contains objects.</returns>
		public static bool TryGetSelectedElements(
			IExecutionArguments arguments,
			out ICollection selectedElements)
		{
			selectedElements = null;
			IParameter o;
			if (!arguments.TryGetParameter("selection", out o))
				return false;

			IObjectSelection os;
			if ((os = o.Value as IObjectSelection) != null)
			{
				// A single element is wrapped in a one-element array, so callers handle both
				// selection kinds as a collection.
				selectedElements = new[] { os.SelectedElement };
				return true;
			}

			IStructuredSelection ss = o.Value as IStructuredSelection;
			if (ss != null)
			{
				// For a StructuredSelection this is the collection passed to its constructor.
				selectedElements = ss.SelectedElements;
				return true;
			}

			return false;
		}

		/// <summary>
		/// Tries to cast the <see cref="IObjectSelection.SelectedElement"/> to the
		/// specified type <typeparamref name="T"/>.
		/// </summary>
		/// <typeparam name="T">The expected <see cref="Type"/> of the selected element.</typeparam>
		/// <param name="selection">The current <see cref="ISelection"/>.</param>
		/// <param name="selectedElement">The type <typeparamref name="T"/> selected element.</param>
		/// <returns>
		/// True if the <paramref name="selection"/> is an <see cref="IObjectSelection"/> and
		/// the <see cref="IObjectSelection.SelectedElement"/> is of the expected type <typeparamref name="T"/>.
		/// </returns>
		public static bool TryGetSelectedElement<T>(ISelection selection, out T selectedElement)
		{
			IObjectSelection os = selection as IObjectSelection;
			// "is T" is false for a null element, so an empty selection always gives false.
			if (os != null && os.SelectedElement is T)
			{
				selectedElement = (T) os.SelectedElement;
				return true;
			}

			selectedElement = default(T);
			return false;
		}

		/// <summary>
		/// Creates an instance of <see cref="ObjectSelection"/> for
		/// the specified <paramref name="element"/>.
		/// </summary>
		/// <param name="element">The selected element.</param>
		public ObjectSelection(object element)
		{
			// Null is allowed and makes the selection Empty.
			m_Element = element;
		}

		#region IObjectSelection Members

		/// <summary>
		/// Gets the selected element.
		/// </summary>
		public object SelectedElement
		{
			get { return m_Element; }
		}

		/// <summary>
		/// Gets a value indicating whether this
		/// instance has a selection.
		/// </summary>
		public bool Empty
		{
			get { return m_Element == null; }
		}
		#endregion

		/// <summary>
		/// Returns a <see cref="System.String"/> that represents this instance.
		/// </summary>
		/// <returns>
		/// A <see cref="System.String"/> that represents this instance.
		/// </returns>
		public override string ToString()
		{
			// Uses the invariant culture. For example, an element 42 gives "ObjectSelection ->
			// 42".
			return String.Format(
				CultureInfo.InvariantCulture,
				"{0} -> {1}",
				GetType().Name,
				m_Element);
		}

		/// <summary>
		/// Determines whether this instance is equal to another.
		/// </summary>
		/// <param name="obj">The obj to compare with the current instance.</param>
		/// <returns>
		/// true if the specified object is equal to this instance; otherwise, false.
		/// </returns>
		public override bool Equals(object obj)
		{
			// An empty selection falls back to reference equality. A non-empty one equals any
			// IObjectSelection whose element is equal, whatever its class.
			if (obj != null && !Empty)
			{
				IObjectSelection os;
				if ((os = obj as IObjectSelection) != null)
				{
					return SelectedElement.Equals(os.SelectedElement);
				}
			}

			return base.Equals(obj);
		}

		/// <summary>
		/// Determines whether this instance is equal to another.
		/// </summary>
		/// <returns>
		/// A 32-bit signed integer hash code.
		/// </returns>
		public override int GetHashCode()
		{
			// The hash comes from the element, so equal selections hash alike. Empty ones use the
			// identity hash, matching the reference fallback in Equals.
			if (Empty)
				return base.GetHashCode();
			return SelectedElement.GetHashCode();
		}
	}
}

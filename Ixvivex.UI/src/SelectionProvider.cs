using System;
using System.ComponentModel;
using System.Globalization;
using Ixvivex.Core.Runtime.CodeAnalysis;

namespace Ixvivex.UI
{
	/// <summary>
	/// Default implementation of the <see cref="ISelectionProvider"/>.
	/// </summary>
	[Experimental("Needs review and rethinking.")]
	public class SelectionProvider : ISelectionProvider
	{
		#region Fields
		private readonly string m_SelectionProviderId;
		private ISelection m_CurrentSelection;
		#endregion

		/// <summary>
		/// Initializes a new instance of the <see cref="SelectionProvider"/> class.
		/// </summary>
		/// <param name="id">The unique id for this instance.</param>
		public SelectionProvider([Localizable(false)] string id)
		{
			// A null or empty id throws ArgumentException.
			if (String.IsNullOrEmpty(id))
				throw new ArgumentException("The string argument 'id' cannot be null or empty.");

			m_SelectionProviderId = id;
		}

		/// <summary>
		/// Initializes a new instance of <see cref="SelectionProvider"/>
		/// based on the specifed type name.
		/// </summary>
		/// <param name="type">The type.</param>
		public SelectionProvider(Type type) : this(type.FullName.ToLowerInvariant()) {}

		#region ISelectionProvider Members
		/// <summary>
		/// Gets the unique ID of this selection provider.
		/// </summary>
		public string SelectionProviderId
		{
			get { return m_SelectionProviderId; }
		}

		/// <summary>
		/// Raises the selection changing event and sets the selection to the specified object.
		/// </summary>
		/// <param name="objects">The object to select. Objects may be of type <see cref="IObjectSelection"/>.</param>
		public void Select(params object[] objects)
		{
			if (objects == null)
				throw new ArgumentNullException("objects");

			// Several objects become one StructuredSelection over the array. ISelection instances
			// inside the array are not unwrapped.
			if (objects.Length > 1)
			{
				RaiseSelectionChange(new StructuredSelection(objects));
				return;
			}

			if (objects.Length == 1)
			{
				// A single ISelection is passed on as is, so an existing selection can be
				// forwarded without being wrapped again.
				if (objects[0] is ISelection)
				{
					RaiseSelectionChange((ISelection)objects[0]);
				}
				else
				{
					RaiseSelectionChange(new ObjectSelection(objects[0]));
				}
			}
			else // objects.Length == 0
			{
				// Select() with no arguments clears the selection.
				RaiseSelectionChange(new EmptySelection());
			}
		}

		/// <summary>
		/// Raises the <see cref="SelectionChanging"/> event.
		/// </summary>
		/// <param name="e">An instance containing the event data.</param>
		protected virtual void OnSelectionChanging(SelectionChangeEventArgs e)
		{
			// Take a copy before calling into the event handlers
			var changing = m_SelectionChanging;

			if (changing != null)
			{
				changing(this, e);
			}
		}

		/// <summary>
		/// Raises the <see cref="SelectionChanged"/> event.
		/// </summary>
		/// <param name="e">An instance containing the event data.</param>
		protected virtual void OnSelectionChanged(SelectionChangeEventArgs e)
		{
			// Take a copy before calling into the event handlers
			var changed = m_SelectionChanged;

			if (changed != null)
			{
				changed(this, e);
			}
		}

		/// <summary>
		/// Raises the <see cref="SelectionChanging"/> and the
		/// <see cref="SelectionChanged"/> events.
		/// </summary>
		/// <param name="selection">The <see cref="ISelection"/>.</param>
		protected virtual void RaiseSelectionChange(ISelection selection)
		{
			// Changing is raised before CurrentSelection is updated, so its handlers still read
			// the old selection. Changed is raised after. Each event gets its own args instance.
			OnSelectionChanging(new SelectionChangeEventArgs(selection, this));
			// Equality is not checked, so selecting the same thing again raises both events.
			CurrentSelection = selection;
			OnSelectionChanged(new SelectionChangeEventArgs(selection, this));
		}

		#region protected fields
		private event EventHandler<SelectionChangeEventArgs> m_SelectionChanging;

		/// <summary>
		/// Raised before the <see cref="CurrentSelection"/> is changed.
		/// </summary>
		public event EventHandler<SelectionChangeEventArgs> SelectionChanging
		{
			add { m_SelectionChanging += value; }
			remove { m_SelectionChanging -= value; }
		}

		private event EventHandler<SelectionChangeEventArgs> m_SelectionChanged;

		/// <summary>
		/// Raised after the <see cref="CurrentSelection"/> is changed.
		/// </summary>
		public event EventHandler<SelectionChangeEventArgs> SelectionChanged
		{
			add { m_SelectionChanged += value; }
			remove { m_SelectionChanged -= value; }
		}
		#endregion

		/// <summary>
		/// Gets the current selection.
		/// </summary>
		/// <returns>The current <see cref="ISelection"/> for this instance.</returns>
		public ISelection GetCurrentSelection()
		{
			return CurrentSelection;
		}

		/// <summary>
		/// Gets the currentSelection.
		/// </summary>
		public ISelection CurrentSelection
		{
			get
			{
				// Never null: the only assignment follows a SelectionChangeEventArgs constructor,
				// which rejects null before the field is set.
				if (m_CurrentSelection == null)
				{
					m_CurrentSelection = new EmptySelection();
				}

				return m_CurrentSelection;
			}
			private set
			{
				m_CurrentSelection = value;
			}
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
			// For example, "SelectionProvider my.id".
			return String.Format(
				CultureInfo.InvariantCulture,
				"{0} {1}",
				GetType().Name,
				SelectionProviderId);
		}
	}
}

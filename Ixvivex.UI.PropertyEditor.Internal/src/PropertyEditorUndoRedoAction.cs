/*
 * Records one property edit as an old and a new parameter and replays either onto the editor that
 * made it: Undo applies the old one, Redo the new one. The editor is held only through a
 * WeakReference, so the undo history does not keep it alive. Once the editor is collected or
 * disposed, the first Undo or Redo drops the parameters and syncables, and the action does nothing
 * from then on.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using Ixvivex.Core.Runtime;
using Ixvivex.Core.Runtime.UndoRedo;
using Ixvivex.Core.Utilities.Enumerable;
using Ixvivex.UI.Editors;

namespace Ixvivex.UI.PropertyEditor.Internal
{
	class PropertyEditorUndoRedoAction : IUndoRedoAction
	{
		/// <summary>
		/// Convenience overload that supplies an empty syncables sequence.
		/// </summary>
		public PropertyEditorUndoRedoAction(IUndoablePropertyEditor editor,
											IPropertyEditorUndoRedoActionParameter oldParameter,
											IPropertyEditorUndoRedoActionParameter newParameter)
			: this(editor, oldParameter, newParameter, new EmptyEnumerable<ISyncable>()) { }

		public PropertyEditorUndoRedoAction(IUndoablePropertyEditor editor,
											IPropertyEditorUndoRedoActionParameter oldParameter,
											IPropertyEditorUndoRedoActionParameter newParameter,
											IEnumerable<ISyncable> syncables)
		{
			// All four arguments are required; a null one throws ArgumentNullException naming it.
			if (editor == null)
			{
				throw new ArgumentNullException("editor");
			}

			if (oldParameter == null)
			{
				throw new ArgumentNullException("oldParameter");
			}

			if (newParameter == null)
			{
				throw new ArgumentNullException("newParameter");
			}

			if (syncables == null)
			{
				throw new ArgumentNullException("syncables");
			}

			m_Editor = new WeakReference(editor);
			m_OldParameter = oldParameter;
			m_NewParameter = newParameter;
			m_Syncables = syncables;
		}

		#region IUndoRedoAction Members

		public void Undo()
		{
			PropertyEditorEditParameter(m_OldParameter);
		}

		public void Redo()
		{
			PropertyEditorEditParameter(m_NewParameter);
		}

		public IEnumerable<ISyncable> Syncable
		{
			get
			{
				// Disposed syncables are filtered out each time this is read, not once at
				// construction.
				return m_Syncables.FilterDisposedElements();
			}
		}

		public bool Matches(object filterObject)
		{
			// Nothing matches once the parameters have been released after the editor died.
			if (m_MembersReferencesNulled)
			{
				return false;
			}

			// Matches when the filter equals either value or, for enumerable values, any element
			// of them; e.g. a new value holding objects a and b matches a filter of b.
			if (Object.Equals(m_NewParameter.Value, filterObject)
				|| Object.Equals(m_OldParameter.Value, filterObject))
			{
				return true;
			}

			IEnumerable newEnumerable = m_NewParameter.Value as IEnumerable;
			if (newEnumerable != null)
			{
				foreach (object item in newEnumerable)
				{
					if (Object.Equals(item, filterObject))
					{
						return true;
					}
				}
			}

			IEnumerable oldEnumerable = m_OldParameter.Value as IEnumerable;
			if (oldEnumerable != null)
			{
				foreach (object item in oldEnumerable)
				{
					if (Object.Equals(item, filterObject))
					{
						return true;
					}
				}
			}

			return false;
		}

		#endregion

		private void PropertyEditorEditParameter(IPropertyEditorUndoRedoActionParameter parameter)
		{
			if (!IsEditorAlive())
			{
				// The release happens once; later calls on a dead editor just return.
				if (!m_MembersReferencesNulled)
				{
					m_NewParameter = null;
					m_OldParameter = null;
					m_Syncables = new EmptyEnumerable<ISyncable>();

					m_MembersReferencesNulled = true;
				}

				return;
			}

			((IUndoablePropertyEditor) m_Editor.Target).UndoRedoEdit(parameter);
		}

		private bool IsEditorAlive()
		{
			// A disposed editor counts as dead even while it is still referenced and IsAlive is
			// true.
			return m_Editor.IsAlive && !((IEditor) m_Editor.Target).IsDisposed;
		}

		private readonly WeakReference m_Editor;

		private IEnumerable<ISyncable> m_Syncables;
		private IPropertyEditorUndoRedoActionParameter m_OldParameter;
		private IPropertyEditorUndoRedoActionParameter m_NewParameter;

		private bool m_MembersReferencesNulled;
	}
}

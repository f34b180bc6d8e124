using System;
using System.Collections.Generic;
using Ixvivex.Core.Runtime;
using Ixvivex.Core.Runtime.CodeAnalysis;
using Ixvivex.Core.Runtime.UndoRedo;

namespace Ixvivex.UI
{
	/// <summary>
	/// Allows to create an instance of <see cref="T:TMultiEditableObject"/>
	/// for a collection of objects of type <see cref="T:TAdapted"/>.
	/// </summary>
	public class MultiEditableObjectBuilder<TAdapted, TMultiEditableObject> : IMultiEditableObjectBuilder where TMultiEditableObject: IMultiEditableObject
	{
		#region Fields
		private readonly IObjectBuilderService m_ObjectBuilderService;
		private readonly IUndoRedoManager m_UndoRedoManager;
		#endregion Fields

		#region Constructor
		/// <summary>
		/// Initializes a new instance of the <see cref="MultiEditableObjectBuilder&lt;TAdapted, TMultiEditableObject&gt;"/> class.
		/// </summary>
		/// <param name="objectBuilderService">The object builder service.</param>
		/// <param name="undoRedoManager">The undo redo manager.</param>
		public MultiEditableObjectBuilder(IObjectBuilderService objectBuilderService, IUndoRedoManager undoRedoManager)
		{
			m_ObjectBuilderService = objectBuilderService;
			m_UndoRedoManager = undoRedoManager;
		}
		#endregion

		/// <summary>
		/// Filter for &lt;T&gt;
		/// </summary>
		public Type SupportedType
		{
			get { return typeof (TAdapted); }
		}

		/// <summary>
		/// Creates the specified <paramref name="multiEditableObject"/>
		/// for the objects of the specified collection.
		/// </summary>
		/// <param name="objects">The collection of objects for which to create the multi editable object.</param>
		/// <returns>The newly created <see cref="T:IMultiEditableObject"/>.</returns>
		public IMultiEditableObject CreateFor(IEnumerable<object> objects)
		{
			if (objects == null)
				throw new ArgumentNullException("objects");

			// All objects are checked before anything is built, so a wrong type throws
			// ArgumentException without creating an instance.
			foreach (var @object in objects)
			{
				/* @object must be of the SupportedObjectType
				 * That means that objects must be validated
				 * before calling this method.
				 */
				if (!(@object is TAdapted))
					throw new ArgumentException(string.Format("Cannot handle objects of type {0}. Make sure all objects are of type {1}.", @object.GetType(), typeof(TAdapted)));
			}

			// Transient: each call builds a new instance.
			var multiEditableObject = m_ObjectBuilderService.BuildTransient<IMultiEditableObject>(typeof(TMultiEditableObject));
			// The built type must implement IUndoRedoManagerAware, or this throws
			// InvalidOperationException. The manager given to the constructor is assigned as is,
			// even when null.
			if (multiEditableObject is IUndoRedoManagerAware)
				((IUndoRedoManagerAware)multiEditableObject).UndoRedoManager = m_UndoRedoManager;
			else
				throw new InvalidOperationException();

			// The selection is set last, after the manager is in place. The objects sequence is
			// enumerated again here.
			multiEditableObject.SetSelection(objects);
			return multiEditableObject;
		}
	}
}

namespace Ixvivex.UI
{
	/// <summary>
	/// Attribute to configure a <see cref="IMultiEditableObjectBuilder"/> in configuration files.
	/// </summary>
	public class MultiEditableObjectBuilderAttribute : ExtensionAttribute
	{
		/// <summary>
		/// Registers the builder under the extension point
		/// "ixvivex.ui.multiEditableObjectBuilders".
		/// </summary>
		public MultiEditableObjectBuilderAttribute(string id, string bundleId, Type implementation)
			: base(id, bundleId, "ixvivex.ui.multiEditableObjectBuilders", implementation) {}
	}
}

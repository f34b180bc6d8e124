/*
 * An abstract base for extending properties. The constructor validates and stores the name,
 * property type, extended type, read-only flag, attributes and an undo/redo manager, which are
 * exposed through virtual getters. Values are not held here but in the component's
 * ExtendingPropertyValues, keyed by Name. The manager is only stored and handed to subclasses
 * through a protected property.
 */
using System;

using Ixvivex.Core.Runtime.CodeAnalysis;
using Ixvivex.Core.Utilities;

namespace Ixvivex.Core.Runtime
{
	/// <summary>
	/// Summary:
	///     The class implements IExtendingProperty. Derives from this class in
	///     order to define a new extending property.
	/// </summary>
	[Experimental("Needs better testing and review.")]	
	[ExtensionContract("ixvivex.core.runtime.extendingProperties")]
	public abstract class ExtendingProperty : IExtendingProperty
	{
		private readonly IExtendingPropertyUndoRedoManager m_ExtendingPropertyUndoRedoManager;
		private readonly string m_Name;
		private readonly Type m_PropertyType;
		private readonly Type m_ExtendedType;
		private readonly bool m_IsReadOnly;
		private readonly Attribute[] m_Attributes;

		protected ExtendingProperty(IExtendingPropertyUndoRedoManager extendingPropertyUndoRedoManager, string name, Type propertyType, Type extendedType, bool isReadOnly, Attribute[] attributes)
		{
			if( extendingPropertyUndoRedoManager == null )
			{
				throw new ArgumentNullException("extendingPropertyUndoRedoManager");
			}

			// Null and empty names are both rejected, each with ArgumentNullException.
			if( string.IsNullOrEmpty(name) )
			{
				throw new ArgumentNullException("name");
			}

			if( propertyType == null )
			{
				throw new ArgumentNullException("propertyType");
			}

			if( extendedType == null )
			{
				throw new ArgumentNullException("extendedType");
			}

			// An empty attributes array is accepted; only null is rejected.
			if( attributes == null )
			{
				throw new ArgumentNullException("attributes");
			}

			m_ExtendingPropertyUndoRedoManager = extendingPropertyUndoRedoManager;
			m_Name = name;
			m_PropertyType = propertyType;
			m_ExtendedType = extendedType;
			m_IsReadOnly = isReadOnly;
			m_Attributes = attributes;
		}

		public virtual string Name
		{
			get
			{
				return m_Name;
			}
		}

		public virtual Type PropertyType
		{
			get
			{
				return m_PropertyType;
			}
		}

		public virtual bool IsReadOnly
		{
			get
			{
				return m_IsReadOnly;
			}
		}

		public virtual Type ExtendedType
		{
			get
			{
				return m_ExtendedType;
			}
		}

		public virtual Attribute[] Attributes
		{
			get
			{
				return m_Attributes;
			}
		}

		protected IExtendingPropertyUndoRedoManager ExtendingPropertyUndoRedoManager
		{
			get
			{
				return m_ExtendingPropertyUndoRedoManager;
			}
		}

		public virtual object GetValue(object component)
		{
			// A null component, a component that is not IPropertyExtendable, and a component with
			// no entry under Name all yield null, so a stored null and a missing value look the
			// same.
			IPropertyExtendable propertyExtendable = component as IPropertyExtendable;

			if( propertyExtendable != null )
			{
				if( propertyExtendable.ExtendingPropertyValues.ContainsKey(Name) )
				{
					return propertyExtendable.ExtendingPropertyValues[Name];
				}
			}

			return null;
		}

		public virtual void SetValue(object component, object value)
		{
			// Read-only properties and components that are not IPropertyExtendable are skipped
			// without error; otherwise the value is stored under Name through the indexer.
			if( !IsReadOnly )
			{
				IPropertyExtendable propertyExtendable = component as IPropertyExtendable;

				if( propertyExtendable != null )
				{
					propertyExtendable.ExtendingPropertyValues[Name] = value;
				}
			}
		}
	}
}

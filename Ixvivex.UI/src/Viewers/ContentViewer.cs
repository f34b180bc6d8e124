/*
 * Abstract viewer that turns each element into ICustomTypeDescriptor content bindings through the
 * configured IContentProvider, keeps those bindings in a list, and has subclasses add or remove
 * one widget per binding. View stores a single value or an array, records the ViewerMode and then
 * calls UpdateViewer through Update. The content provider, widget provider and extension can each
 * be set only once through Configure, and the content provider must be set before elements are
 * added, removed or checked. The logger is created on first use.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using Ixvivex.Core.Runtime;
using Ixvivex.Core.Runtime.CodeAnalysis;

namespace Ixvivex.UI.Viewers
{
	[Experimental("Needs review.")]
	public abstract class ContentViewer : IContentViewer, IConfigurable<ISelectionProvider>
	{
		private readonly ILogProvider m_LogProvider;
		private IWidgetProvider m_WidgetProvider;
		/// <summary>
		/// Bindings are kept in the order they were added; AddElement does not check for
		/// duplicates, so in multi-value mode the same binding can be held twice.
		/// </summary>
		private readonly List<ICustomTypeDescriptor> m_ContentBindings = new List<ICustomTypeDescriptor>();
		private object m_Value;
		private bool m_SupportsMultipleValues;
		private object[] m_Values;
		private ViewerMode m_Mode;
		private IExtension m_Extension;
		private ILog m_Log;
		private ISelectionProvider m_SelectionProvider;

		protected abstract void AddWidgetForContentBinding<TContentBinding>(TContentBinding contentBinding) where TContentBinding: ICustomTypeDescriptor;
		protected abstract void RemoveWidgetForContentBinding<TContentBinding>(TContentBinding contentBinding) where TContentBinding : ICustomTypeDescriptor;
		protected abstract void RefreshViewer();
		protected abstract void UpdateViewer();
		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate")]
		protected abstract string GetId();


		public ContentViewer(ILogProvider logProvider)
		{
			m_LogProvider = logProvider;
		}

		protected IContentProvider ContentProvider { get; private set; }

		protected IList<ICustomTypeDescriptor> ContentBindings
		{
			get { return m_ContentBindings; }
		}

		protected IWidgetProvider WidgetProvider
		{
			get { return m_WidgetProvider; }
			private set { m_WidgetProvider = value; }
		}

		public void AddElement(object element)
		{
			if (element == null)
			{
				throw new ArgumentNullException("element");
			}

			// In single-value mode every existing widget is removed and the list emptied first, so
			// only the new element's bindings remain afterwards.
			if (!SupportsMultipleValues)
			{
				foreach (ICustomTypeDescriptor oldBinding in ContentBindings)
				{
					RemoveWidgetForContentBinding(oldBinding);
				}
				ContentBindings.Clear();
			}

			// The bindings come from ContentProvider, so it must have been configured before this
			// call.
			foreach (ICustomTypeDescriptor contentBinding in ContentProvider.GetContentBindings<ICustomTypeDescriptor>(element))
			{
				ContentBindings.Add(contentBinding);
				AddWidgetForContentBinding(contentBinding);
			}

			if (Log.IsDebugEnabled)
			{
				Log.DebugFormat(CultureInfo.InvariantCulture, "Added element '{0}'.", element);
			}
		}

		public void RemoveElement(object element)
		{
			if (element == null)
			{
				throw new ArgumentNullException("element");
			}

			foreach (ICustomTypeDescriptor contentBinding in ContentProvider.GetContentBindings<ICustomTypeDescriptor>(element))
			{
				// Matching uses the bindings' own equality, so a binding is found only if the
				// provider returns one equal to the stored instance.
				if (ContentBindings.Contains(contentBinding))
				{
					ContentBindings.Remove(contentBinding);
					RemoveWidgetForContentBinding(contentBinding);

					if (Log.IsDebugEnabled)
					{
						Log.DebugFormat(CultureInfo.InvariantCulture, "Removed element '{0}'.", element);
					}
				}
				else if (Log.IsWarnEnabled)
				{
					// A warning is written for each of the element's bindings that is not held,
					// and other matching bindings are still removed.
					Log.WarnFormat(CultureInfo.InvariantCulture, "Cannot remove nonexistent element '{0}'.", element);
				}
			}
		}

		public bool ContainsElement(object element)
		{
			bool contains = false;
			// The result is true as soon as any one of the element's bindings is held.
			foreach (ICustomTypeDescriptor contentBinding in ContentProvider.GetContentBindings<ICustomTypeDescriptor>(element))
			{
				if (ContentBindings.Contains(contentBinding))
				{
					contains = true;
					break;
				}
			}

			return contains;
		}

		public virtual void Clear()
		{
			// Bindings are dropped without calling RemoveWidgetForContentBinding for each one; the
			// view is then redrawn through RefreshViewer.
			ContentBindings.Clear();
			Refresh();

			if (Log.IsDebugEnabled)
			{
				Log.DebugFormat(CultureInfo.InvariantCulture, "Cleared '{0}'.", this);
			}
		}

		public void View(object value)
		{
			if (value == null)
			{
				throw new ArgumentNullException("value");
			}

			m_Value = value;
			// The mode is set before Update so that UpdateViewer sees the new value and mode
			// together.
			Mode = ViewerMode.ViewSingleValue;

			Update();
		}

		public void View(object[] values)
		{
			if (values == null)
			{
				throw new ArgumentNullException("values");
			}

			// The array is stored as passed, without a copy; viewers that do not support multiple
			// values throw NotSupportedException and keep their earlier mode.
			if (SupportsMultipleValues)
			{
				m_Values = values;
				Mode = ViewerMode.ViewMultipleValues;

				Update();
			}
			else
			{
				throw new NotSupportedException();
			}
		}

		public object Value
		{
			get { return m_Value; }
			protected set {
				m_Value = value;
}
		}

		public bool SupportsMultipleValues
		{
			get { return m_SupportsMultipleValues; }
			protected set { m_SupportsMultipleValues = value; }
		}

		public object[] Values
		{
			get { return m_Values; }
			protected set { m_Values = value; }
		}

		public void Refresh()
		{
			RefreshViewer();
		}

		public void Update()
		{
			UpdateViewer();
		}

		public ViewerMode Mode
		{
			get { return m_Mode; }
			protected set { m_Mode = value; }
		}

		void IConfigurable<IContentProvider>.Configure(IContentProvider cfg)
		{
			if (cfg == null)
			{
				throw new ArgumentNullException("cfg");
			}

			// Write-once: the first non-null provider is kept, and any later call throws
			// WriteOnceViolatedException.
			if (ContentProvider == null)
			{
				ContentProvider = cfg;
				return;
			}

			throw new WriteOnceViolatedException("ContentProvider");
		}

		void IConfigurable<IWidgetProvider>.Configure(IWidgetProvider cfg)
		{
			if (cfg == null)
			{
				throw new ArgumentNullException("cfg");
			}

			if (WidgetProvider == null)
			{
				WidgetProvider = cfg;
				return;
			}

			throw new WriteOnceViolatedException("WidgetProvider");
		}

		public IExtension Extension
		{
			get { return m_Extension; }
			private set { m_Extension = value; }
		}

		public void Configure(IExtension cfg)
		{
			if (cfg == null)
				throw new ArgumentNullException("cfg");

			if (Extension == null)
			{
				Extension = cfg;
				return ;
			}

			throw new WriteOnceViolatedException("Extension");
		}

		protected ILog Log
		{
			// The logger is requested for the runtime type, so a subclass logs under its own type
			// name.
			get { return m_Log ?? ( m_Log = m_LogProvider.GetLogger(GetType()) ); }
		}

		public void Dispose()
		{
			Dispose (true);
			GC.SuppressFinalize (this);
		}

		protected virtual void Dispose (bool disposing)
		{
			// Only the flag is set here; the finalizer calls this with false, and Dispose()
			// suppresses that finalizer call.
			IsDisposed = true;
		}

		public bool IsDisposed
		{
			get;
			set;
		}

		~ContentViewer ()
		{
			Dispose (false);
		}

		public void Configure(ISelectionProvider cfg)
		{
			// Unlike the other Configure methods, this one can be called again and replaces the
			// earlier provider, and null is accepted.
			m_SelectionProvider = cfg;
		}
	}
}

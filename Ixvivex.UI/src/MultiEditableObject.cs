using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using Ixvivex.Core.Runtime;
using Ixvivex.Core.Runtime.CodeAnalysis;
using Ixvivex.Core.Runtime.UndoRedo;
using Ixvivex.Core.Utilities;

namespace Ixvivex.UI
{
	/// <summary>
	/// Provides a base type for classes that wrap a collection of items 
	/// and use undo/redo functionality. It helps in the implementation of
	/// the MultiEditableObject design pattern.
	/// </summary>
	/// <typeparam name="T">The type of the objects wrapped by this instace.</typeparam>
	public abstract class MultiEditableObject<T> : IMultiEditableObject, INotifyPropertyChanged, IDisposable, IUndoRedoManagerAware
	{
		/// <summary>
		/// Gets the name of the ObjectCollection property.
		/// </summary>
		public const string ObjectCollectionPropertyName = "ObjectCollection";

		#region Fields
		private readonly String m_DisplayName;
		private List<T> m_Selection;
		private bool m_IsUpdateInProgress;
		/// <summary>
		/// Item change events collected while SetCollectionValue or ExecuteAction runs. EndUpdate
		/// replays them once per property name.
		/// </summary>
		private readonly List<PropertyChangedEventArgs> m_UpdateEvents = new List<PropertyChangedEventArgs>();
		#endregion Fields

		#region Constructor
		/// <summary>
		/// Initializes a new instance of the <see cref="MultiEditableObject&lt;T&gt;"/> class.
		/// </summary>
		protected MultiEditableObject()
			: this(typeof(T).ToString())
		{ }

		/// <summary>
		/// Initializes a new instance of the <see cref="MultiEditableObject&lt;T&gt;"/> class with the specified <paramref name="displayName"/>.
		/// </summary>
		/// <param name="displayName">The displayed name of this instance without the count for multiple selection.</param>
		protected MultiEditableObject(string displayName)
		{
			m_DisplayName = displayName;
		}
		#endregion Constructor

		#region IUndoRedoManagerAware Members
		/// <summary>
		/// Gets or sets the undo/redo manager associated with this <see cref="T:undoRedoManager" />.
		/// </summary>
		public IUndoRedoManager UndoRedoManager { get; set; }
		#endregion

		#region IMultiEditableObject Members

		#region DisplayName
		/// <summary>
		/// Gets the name to be used when this instance is "displayed" by a viewer.
		/// </summary>
		/// <value>
		/// A <see cref="String"/> representing a "human friendly" name of this instance.
		/// </value>
		public virtual string DisplayName
		{
			// For example, display name "Shape" with three wrapped objects gives "Shape (3)".
			get { return String.Format("{0} ({1})", m_DisplayName, Count); }
		}
		#endregion

		#region ObjectCollection
		/// <summary>
		/// Gets the objects wrapped by this instance.
		/// </summary>
		public IEnumerable<T> ObjectCollection
		{
			get
			{
				// Created on first use so Count, IsMultiSelection and the loops work before any
				// selection is set. After Dispose this creates a new empty list again.
				if (m_Selection == null)
				{
					m_Selection = new List<T>();
				}

				return m_Selection;
			}
		}

		/// <summary>
		/// Gets the number of wrapped objects.
		/// </summary>
		public int Count
		{
			get { return ObjectCollection.Count(); }
		}

		/// <summary>
		/// Gets a value indicating whether more than one object is wrapped.
		/// </summary>
		public bool IsMultiSelection
		{
			get { return ObjectCollection.Count() > 1; }
		}

		/// <summary>
		/// Sets the wrapped objects and raises the change notification.
		/// </summary>
		/// <param name="selection">The objects to wrap.</param>
		public virtual void SetSelection(IEnumerable<T> selection)
		{
			SetSelectionCore(selection, true);
		}

		/// <summary>
		/// Sets the wrapped objects and raises the change notification.
		/// </summary>
		/// <param name="selection">The objects to wrap.</param>
		public virtual void SetSelection(IEnumerable selection)
		{
			// Every element must be a T. Cast is lazy, so a wrong element throws
			// InvalidCastException only when the list is copied.
			SetSelectionCore(selection.Cast<T>(), true);
		}

		/// <summary>
		/// Sets the wrapped objects without raising the change notification.
		/// </summary>
		/// <param name="selection">The objects to wrap.</param>
		public void SetSelectionQuietly(IEnumerable<T> selection)
		{
			SetSelectionCore(selection, false);
		}

		private void SetSelectionCore(IEnumerable<T> selection, bool fireCollectionChanged)
		{
			// Handlers are removed from the old items before the list is replaced and then added
			// to the new ones. Items that were dropped stop forwarding their events.
			RegisterPropertyChanged(false);
			// The input is copied, so later changes to the caller's sequence do not change the
			// wrapped set.
			m_Selection = new List<T>(selection);
			RegisterPropertyChanged(true);

			if (fireCollectionChanged)
			{
				OnPropertyChanged(new PropertyChangedEventArgs(ObjectCollectionPropertyName));
			}
		}
		#endregion

		/// <summary>
		/// Gets the type of the wrapped objects.
		/// </summary>
		public Type AdaptedType
		{
			get
			{
				if (Count == 0)
				{
					// An empty wrapper reports EmptySelection as its adapted type.
					return typeof(EmptySelection);
				}

				// Only the first item's type is used, even if later items have other types.
				return GetTypeExtensionMethods.GetInstanceType(m_Selection[0]);
			}
		}

		/// <summary>
		/// Gets the order index of this instance.
		/// </summary>
		public virtual int OrderIndex
		{
			get { return 1; }
		}
		#endregion

		#region Value helpers
		/// <summary>
		/// Gets the value shared by all wrapped objects or <paramref name="distinctValue"/> if they differ.
		/// </summary>
		protected TResult GetObjectCollectionValue<TResult>(Func<T, TResult> valueGetter, TResult distinctValue)
		{
			return GetObjectCollectionValue(valueGetter, distinctValue, EqualityComparer<TResult>.Default);
		}

		/// <summary>
		/// Gets the value shared by all wrapped objects or <paramref name="distinctValue"/> if they differ.
		/// </summary>
		protected TResult GetObjectCollectionValue<TResult>(Func<T, TResult> valueGetter, TResult distinctValue, IEqualityComparer<TResult> equalityComparer)
		{
			// With no items the distinct count is 0, not 1, so distinctValue is returned and
			// First() is never reached.
			if (HasUnitaryValues(valueGetter, equalityComparer))
			{
				return valueGetter(ObjectCollection.First());
			}

			return distinctValue;
		}

		/// <summary>
		/// Gets the value shared by all wrapped objects or null if they differ.
		/// </summary>
		protected TResult? GetNullableValue<TResult>(Func<T, TResult> valueGetter) where TResult : struct
		{
			// No items, or items with differing values, give null.
			if (HasUnitaryValues(valueGetter))
			{
				return valueGetter(ObjectCollection.First());
			}

			return default(TResult?);
		}

		/// <summary>
		/// Sets the specified value on all wrapped objects within one transaction.
		/// </summary>
		protected void SetCollectionValue<TValue>(Action<T, TValue> valueSetter, TValue value, string transactionDescription)
		{
			ITransaction transaction = null;
			bool startedTransaction = false;
			try
			{
				// Order: mark the update as in progress, open the transaction, apply the value,
				// then commit in EndUpdate. Item events raised meanwhile are queued.
				startedTransaction = BeginUpdateAndTryCreateTransaction(transactionDescription, out transaction);
				SetCollectionValueCore(valueSetter, value);
			}
			catch (Exception exception)
			{
				AbortUpdate(startedTransaction, transaction, exception);
				// Rethrown after the transaction is aborted and the queued events are dropped.
				throw;
			}

			// Outside the try so that a failure inside EndUpdate is not aborted a second time.
			// EndUpdate aborts the transaction itself.
			EndUpdate(startedTransaction, transaction);
		}

		/// <summary>
		/// Sets the specified value on all wrapped objects; cloneable values are cloned for each object.
		/// </summary>
		protected virtual void SetCollectionValueCore<TValue>(Action<T, TValue> valueSetter, TValue value)
		{
			foreach (T item in ObjectCollection)
			{
				// The check uses the runtime type of value. A cloneable value is cloned once per
				// item so items don't share one instance. A null value is passed to every item
				// unchanged.
				if (value is ICloneable)
				{
					valueSetter(item, (TValue)((ICloneable)value).Clone());
				}
				else
				{
					valueSetter(item, value);
				}
			}
		}

		/// <summary>
		/// Executes the specified action on all wrapped objects within one transaction.
		/// </summary>
		protected void ExecuteAction(Action<T> action, string transactionDescription)
		{
			ITransaction transaction = null;
			bool startedTransaction = false;
			try
			{
				startedTransaction = BeginUpdateAndTryCreateTransaction(transactionDescription, out transaction);
				ExecuteActionCore(action);
			}
			catch (Exception exception)
			{
				AbortUpdate(startedTransaction, transaction, exception);
				throw;
			}

			EndUpdate(startedTransaction, transaction);
		}

		/// <summary>
		/// Executes the specified action on all wrapped objects.
		/// </summary>
		protected virtual void ExecuteActionCore(Action<T> action)
		{
			foreach (T item in ObjectCollection)
			{
				action(item);
			}
		}

		/// <summary>
		/// Determines whether all wrapped objects share the same value.
		/// </summary>
		protected bool HasUnitaryValues<TResult>(Func<T, TResult> valueGetter)
		{
			// Default equality is used. For example, values 2, 2, 3 give the distinct set {2, 3},
			// which has count 2, so the values are not unitary.
			return ObjectCollection.Select(valueGetter).Distinct().Count() == 1;
		}

		/// <summary>
		/// Determines whether all wrapped objects share the same value using the specified comparer.
		/// </summary>
		protected bool HasUnitaryValues<TResult>(Func<T, TResult> valueGetter, IEqualityComparer<TResult> equalityComparer)
		{
			return ObjectCollection.Select(valueGetter).Distinct(equalityComparer).Count() == 1;
		}
		#endregion

		#region INotifyPropertyChanged Members
		/// <summary>
		/// Only items that implement INotifyPropertyChanged are subscribed or unsubscribed. Other
		/// items are skipped.
		/// </summary>
		private void RegisterPropertyChanged(bool register)
		{
			foreach (T item in ObjectCollection)
			{
				INotifyPropertyChanged notifier = item as INotifyPropertyChanged;
				if (notifier != null)
				{
					if (register)
					{
						notifier.PropertyChanged += ItemPropertyChanged;
					}
					else
					{
						notifier.PropertyChanged -= ItemPropertyChanged;
					}
				}
			}
		}

		/// <summary>
		/// Raised when a property of this instance or of a wrapped object changes.
		/// </summary>
		public event PropertyChangedEventHandler PropertyChanged;

		/// <summary>
		/// Raises the <see cref="PropertyChanged"/> event.
		/// </summary>
		/// <param name="e">An instance containing the event data.</param>
		protected virtual void OnPropertyChanged(PropertyChangedEventArgs e)
		{
			PropertyChangedEventHandler handler = PropertyChanged;
			if (handler != null)
			{
				handler(this, e);
			}
		}

		/// <summary>
		/// Forwarded events carry this wrapper as sender, not the item.
		/// </summary>
		private void ItemPropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			if (m_IsUpdateInProgress)
			{
				m_UpdateEvents.Add(e);
				return;
			}

			OnPropertyChanged(e);
		}
		#endregion

		#region Update handling
		private bool BeginUpdateAndTryCreateTransaction(string transactionDescription, out ITransaction transaction)
		{
			// Updates cannot nest. An action that calls SetCollectionValue or ExecuteAction on the
			// same instance throws here.
			if (m_IsUpdateInProgress)
			{
				throw new InvalidOperationException();
			}

			m_IsUpdateInProgress = true;
			transaction = null;

			if (UndoRedoManager != null)
			{
				transaction = UndoRedoManager.CreateTransaction(transactionDescription);
			}

			// False when there is no manager or it returns no transaction. Changes are then
			// applied without undo.
			return transaction != null;
		}

		private void EndUpdate(bool startedTransaction, ITransaction transaction)
		{
			if (!m_IsUpdateInProgress)
			{
				if (startedTransaction)
				{
					transaction.Abort();
				}

				throw new InvalidOperationException();
			}

			// Cleared before notifying, so item events caused by handlers are forwarded at once
			// instead of being queued.
			m_IsUpdateInProgress = false;

			try
			{
				// Only the first event per property name is kept. For example, five items each
				// raising "Color" give one "Color" notification.
				Dictionary<string, PropertyChangedEventArgs> distinctEvents = new Dictionary<string, PropertyChangedEventArgs>();
				foreach (PropertyChangedEventArgs updateEvent in m_UpdateEvents)
				{
					string propertyKey = updateEvent.PropertyName ?? String.Empty;
					if (!distinctEvents.ContainsKey(propertyKey))
					{
						distinctEvents[propertyKey] = updateEvent;
					}
				}

				m_UpdateEvents.Clear();

				foreach (string propertyName in distinctEvents.Keys)
				{
					OnPropertyChanged(new PropertyChangedEventArgs(propertyName));
				}

				// Commit comes after the notifications, so a throwing handler aborts the
				// transaction with its exception.
				if (startedTransaction)
				{
					transaction.Commit();
				}
			}
			catch (Exception exception)
			{
				if (startedTransaction)
				{
					transaction.Abort(exception);
				}

				throw;
			}
		}

		private void AbortUpdate(bool startedTransaction, ITransaction transaction, Exception exception)
		{
			if (startedTransaction)
			{
				// The transaction is aborted before the state check, so it is aborted even when
				// that check throws.
				transaction.Abort(exception);
			}

			if (!m_IsUpdateInProgress)
			{
				throw new InvalidOperationException();
			}

			m_IsUpdateInProgress = false;
			// Queued events are discarded, so listeners hear nothing about partial changes made
			// before the failure.
			m_UpdateEvents.Clear();
		}
		#endregion

		/// <summary>
		/// Passes the undo/redo manager of this instance on to the specified <paramref name="multiEditableObject"/>.
		/// </summary>
		/// <param name="multiEditableObject">The object to configure.</param>
		protected void SetUndoRedoManager(IMultiEditableObject multiEditableObject)
		{
			// The manager is passed on only when this instance has one, so a target's existing
			// manager is never replaced with null.
			if (UndoRedoManager == null)
			{
				return;
			}

			IUndoRedoManagerAware undoRedoManagerAware = multiEditableObject as IUndoRedoManagerAware;
			if (undoRedoManagerAware == null)
			{
				return;
			}

			undoRedoManagerAware.UndoRedoManager = UndoRedoManager;
		}

		#region IDisposable Members
		/// <summary>
		/// Releases the wrapped objects and the event subscriptions.
		/// </summary>
		public void Dispose()
		{
			// Repeated calls do nothing.
			if (IsDisposed)
			{
				return;
			}

			Dispose(true);
		}

		/// <summary>
		/// Gets a value indicating whether this instance has been disposed.
		/// </summary>
		public bool IsDisposed { get; protected set; }

		/// <summary>
		/// Releases the wrapped objects and the event subscriptions.
		/// </summary>
		/// <param name="disposing">True when called from <see cref="Dispose()"/>.</param>
		protected virtual void Dispose(bool disposing)
		{
			if (disposing)
			{
				// Handlers are removed before the list is dropped, so wrapped items no longer hold
				// a reference to this instance.
				RegisterPropertyChanged(false);
				PropertyChanged = null;
				m_Selection = null;
			}

			IsDisposed = true;
		}
		#endregion
	}
}

namespace Ixvivex.UI.Viewers
{
	/// <summary>
	/// Content provider that yields exactly one type descriptor for each element.
	/// </summary>
	[Experimental("Needs review.")]
	public sealed class DefaultContentProvider : IContentProvider
	{
		#region IContentProvider Members
		public Type ContentBindingType
		{
			get { return typeof (ICustomTypeDescriptor); }
		}

		public IEnumerable<T> GetContentBindings<T>(object element) where T : ICustomTypeDescriptor
		{
			if (element == null)
				throw new ArgumentNullException("element");

			// T must be exactly ICustomTypeDescriptor. For any other T the array cast below could
			// not succeed, so this throws ArgumentException instead.
			if (typeof (T) != typeof (ICustomTypeDescriptor))
				throw new ArgumentException(
					"The DefaultContentProvider can only operate with content bindings of Type ICustomTypeDescriptor");

			return (IEnumerable<T>) GetContentBindings(element);
		}
		#endregion

		/// <summary>
		/// Gets the content bindings from an element.
		/// </summary>
		/// <param name="element">The element.</param>
		public IEnumerable<ICustomTypeDescriptor> GetContentBindings(object element)
		{
			if (element == null)
				throw new ArgumentNullException("element");

			// Asks TypeDescriptor for the provider registered for this element, so providers added
			// with TypeDescriptor.AddProvider take effect.
			return new[] { TypeDescriptor.GetProvider(element).GetTypeDescriptor(element)};
		}


		#region IIdentifiable Members

		public string Id
		{
			get { return "ixvivex.ui.defaultContentProvider"; }
		}
		#endregion
	}
}

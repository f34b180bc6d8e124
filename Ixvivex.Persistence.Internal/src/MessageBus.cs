using System;
using System.Collections.Generic;
using System.Linq;
using System.ComponentModel;
using Ixvivex.DomainModel;
using Ixvivex.DomainModel.MessageBus;
using Ixvivex.Core.Runtime;
using Ixvivex.Core.Utilities;
using Ixvivex.Core.Runtime.Filters;
using Iesi.Collections;

namespace Ixvivex.Persistence.Internal
{
	/// <summary>
	/// Default implementation of <see cref="IMessageBus"/>.
	/// </summary>
	public class MessageBus : ISuspendableMessageBus, IMessageBus, IRepositoryNotifier
	{
		#region Fields

		/// <summary>
		/// A basic lock used when adding and removing the handlers for the 
		/// message bus.
		/// </summary>
		private readonly Object m_Lock = new Object();

		/// <summary>
		/// A fifo queued list of events that have been delayed waiting for 
		/// resumption.
		/// </summary>
		private readonly Queue<EventArgs> m_DelayedEvents = new Queue<EventArgs>();

		/// <summary>
		/// A value indicating whether or not message filtering is enabled.
		/// </summary>
		private readonly bool m_FilteredEventsEnabled = true;

		/// <summary>
		/// Holds all message filter providers that are contributed through the extension
		/// registry.
		/// </summary>
		private IDictionary<string, IFilterProvider> m_MessageFilterProviders;

		/// <summary>
		/// A value indicating whether the contributed message filters are currently being loaded.
		/// </summary>
		private bool m_LoadingMessageFilterContributions;

		/// <summary>
		/// Holds registered filters (for any number of event handlers, in form of associations
		/// from handler to filter). Gets lazy-initialized.
		/// </summary>
		private IDictionary<object, IList<IFilter<EventArgs>>> m_RegisteredMessageFilters;

		/// <summary>
		/// Holds the update operation that was begun last.
		/// </summary>
		private Operation m_ActiveOperation = null;

		/// <summary>
		/// An internal details stack for maintaining inner-outer suspension details
		/// when Suspend and Resume are called recursively.
		/// </summary>
		private readonly Stack<SuspensionInfo> m_SuspensionDetails =
			new Stack<SuspensionInfo>();
		#endregion

		#region ctor
		/// <summary>
		/// Creates a new MessageBus with filtered events enabled. This can
		/// also be enabled/disabled at runtime by changing the
		/// FilteredEventsEnabled key in the app.config.
		/// </summary>
		public MessageBus()
		{
			this.m_ObjectBuilderService = null;
			this.m_ExtensionRegistry = null;

			// The app setting overrides the default of true. The flag is readonly, so it cannot
			// change for the lifetime of an instance.
			this.m_FilteredEventsEnabled = Utils.ReadAppSetting(
				"FilteredEventsEnabled", true);
		}

		/// <summary>
		/// Creates a new MessageBus.
		/// </summary>
		/// <param name="filteredEventsEnabled">
		/// Should the message filters be registered for
		/// this MessageBus instance.
		/// </param>
		protected internal MessageBus(bool filteredEventsEnabled)
		{
			this.m_ObjectBuilderService = null;
			this.m_ExtensionRegistry = null;

			this.m_FilteredEventsEnabled = filteredEventsEnabled;
		}
		#endregion

		protected IDictionary<object, IList<IFilter<EventArgs>>> RegisteredMessageFilters
		{
			get
			{
				if (this.m_RegisteredMessageFilters == null)
				{
					this.m_RegisteredMessageFilters =
						new Dictionary<object, IList<IFilter<EventArgs>>>();
				}
				return this.m_RegisteredMessageFilters;
			}
		}

		/// <summary>
		/// The IObjectBuilderService on which to operate.
		/// </summary>
		public IObjectBuilderService ObjectBuilderService
		{
			get { return this.m_ObjectBuilderService; }
			set { this.m_ObjectBuilderService = value; }
		}

		/// <summary>
		/// The extension registry on which to operate.
		/// </summary>
		public IExtensionRegistry ExtensionRegistry
		{
			get { return this.m_ExtensionRegistry; }
			set { this.m_ExtensionRegistry = value; }
		}

		/// <summary>
		/// Logging facility for MessageBus
		/// </summary>
		private ILog Log
		{
			get
			{
				// A NullLog is not cached for good. Resolution is retried on each access until a
				// log provider becomes available.
				if (this.m_Log == null
					|| this.m_Log is NullLog)
				{
					ILogProvider logProvider;
					if (ServiceRegistry.Instance != null
						&& ServiceRegistry.Instance.TryGetService<ILogProvider>(out logProvider))
					{
						this.m_Log = logProvider.GetLogger(this.GetType());
					}
					else
					{
						this.m_Log = new NullLog();
					}
				}
				return this.m_Log;
			}
		}

		/// <summary>
		/// Ensures that filters that are maybe contributed to the extension point
		/// are instanciated and reside in m_MessageFilterProviders.
		/// </summary>
		private void EnsureMessageFilterContributionsAreInitialized()
		{
			if (this.m_MessageFilterProviders == null)
			{
				this.m_MessageFilterProviders =
					new Dictionary<string, IFilterProvider>();
			}

			// AddMessageFilterContribution calls back into this method. The flag stops that call
			// from loading the extensions again while this loop is running.
			if (this.m_LoadingMessageFilterContributions)
			{
				return;
			}

			// Extensions are read again on every call while a registry is set. Repeated providers
			// are ignored by name in AddMessageFilterContribution, so the first one registered for
			// a name wins.
			if (this.ExtensionRegistry != null)
			{
				IExtension[] messageFilterExtensions =
					this.m_ExtensionRegistry
					.GetExtensions("ixvivex.domainmodelservice.messagebus.filters");

				if (messageFilterExtensions != null
					&& messageFilterExtensions.Length > 0)
				{
					this.m_LoadingMessageFilterContributions = true;
					try
					{
						foreach (IExtension extension in messageFilterExtensions)
						{
							IFilterProvider[] providers =
								extension
								.BuildConfigurationsFromXml<FilterConfiguration>();

							foreach (IFilterProvider provider in providers)
							{
								this.AddMessageFilterContribution(provider);
							}
						}
					}
					finally
					{
						this.m_LoadingMessageFilterContributions = false;
					}
				}
			}
		}

		/// <summary>
		/// Executes all event handlers registered to a given event, applying
		/// the sender and args.
		/// </summary>
		private void ExecuteEvents<T>(EventHandler<T> handler, T e) where T : EventArgs
		{
			if (this.m_FilteredEventsEnabled)
			{
				this.ExecuteFilteredEvents(handler, e);
			}
			else
			{
				this.ExecuteUnfilteredEvents(handler, e);
			}
		}

		/// <summary>
		/// Executes all event handlers registered to a given event, applying
		/// event filters and the sender and args.
		/// </summary>
		private void ExecuteFilteredEvents<T>(EventHandler<T> handler, T e) where T : EventArgs
		{
			// Check if all event handlers matches all criteria and execute in order of invocationlist
			foreach (EventHandler<T> singleHandler in handler.GetInvocationList())
			{
				// invoking a delegate via reflection doesn't work on null
				// delegate - so we use a null pattern (otherwise we'll get a
				// NullReferenceException on singleHandler = null)
				if (singleHandler != null)
				{
					bool invokeEvent = true;
					IList<IFilter<EventArgs>> filter = null;
					// The handler key is the single delegate from the invocation list. Delegate
					// equality compares target and method, so a filter registered with an equal
					// delegate applies to it.
					if (this.RegisteredMessageFilters.TryGetValue(singleHandler, out filter))
					{
						// The handler is skipped if any non-null filter rejects the event. A
						// handler with no entry, or an empty list, is always invoked.
						if (filter.Any(el => el != null && (el.MeetsCriteria(e) == false)))
						{
							invokeEvent = false;
						}
					}

					if (invokeEvent)
					{
						try
						{
							// Single delegate invocation instead of global delegate invocation enables
							// us to execute each delegate in a try-catch, making sure that exceptions
							// will not escape the message bus and prevents freeze of target applications.

							singleHandler.Invoke(this, e);
						}
						catch (System.Reflection.TargetInvocationException exc)
						{
							if (exc.InnerException != null)
							{
								// The inner exception is thrown rather than the wrapper, so
								// callers see the handler's own exception type.
								throw LogErrorAndReturnToThrow(String.Format("Delegate '{0}' threw an exception on invocation.", singleHandler.Method), exc.InnerException);
							}
							else
							{
								throw LogErrorAndReturnToThrow(exc);
							}
						}
						catch (System.MemberAccessException exc)
						{
							throw LogErrorAndReturnToThrow(exc);
						}
						catch (System.Reflection.TargetException exc)
						{
							throw LogErrorAndReturnToThrow(exc);
						}
					}
				}
			}
		}

		/// <summary>
		/// Executes all event handlers registered to a given event, applying
		/// only the sender and args.
		/// </summary>
		/// <param name="handler"></param>
		/// <param name="e"></param>
		private void ExecuteUnfilteredEvents<T>(EventHandler<T> handler, T e) where T : EventArgs
		{
			try
			{
				// Execute event delegates ONE-BY-ONE to prevent exceptions from appearing on the
				// application layer.

				IList<Delegate> safeInvokationList = handler.GetInvocationList().ToList();
				foreach (EventHandler<T> singleHandler in safeInvokationList)
				{
					// Not null pattern - Never execute a null delegate.
					if (singleHandler == null)
						continue;

					// Invoke delegate and prevent exceptions from leaking back to the caller.
					singleHandler.InvokeSafe(this, e);
				}
			}
			catch (System.Reflection.TargetInvocationException exc)
			{
				if (exc.InnerException != null)
				{
					throw LogErrorAndReturnToThrow(String.Format("Delegate '{0}' threw an exception on invocation.", handler.Method), exc.InnerException);
				}
				else
				{
					throw LogErrorAndReturnToThrow(exc);
				}
			}
			catch (System.MemberAccessException exc)
			{
				throw LogErrorAndReturnToThrow(exc);
			}
			catch (System.Reflection.TargetException exc)
			{
				throw LogErrorAndReturnToThrow(exc);
			}
		}

		/// <summary>
		/// Helper method that logs an exception and returns it (for the convenience of
		/// using a THROW LogErrorAndReturnToThrow() syntax in handler code.
		/// </summary>
		private Exception LogErrorAndReturnToThrow(String message, Exception exc)
		{
			this.Log.Error(message, exc);
			return exc;
		}

		/// <summary>
		/// Helper method that logs an exception and returns it (for the convenience of 
		/// using a THROW LogErrorAndReturnToThrow() syntax in handler code.
		/// </summary>
		private Exception LogErrorAndReturnToThrow(Exception exc)
		{
			return this.LogErrorAndReturnToThrow(exc.Message, exc);
		}

		/// <summary>
		/// Processes queued events for executation in the order of processing.
		/// </summary>
		private void ProcessDelayedEvents()
		{
			// Aggregate all deleted items for suppression of future events
			// targetted at these items.
			HashSet<object> deletedItemLookup = GetDeletedItemsFromDelayedEvents();

			RaiseBeginResume();

			// Count is re-read on each pass. Resume calls this method while the bus still counts
			// as suspended, so events that handlers raise during delivery are queued and delivered
			// in this same loop.
			while (this.m_DelayedEvents.Count > 0)
			{
				EventArgs e = this.m_DelayedEvents.Dequeue();
				bool processSuccessful = false;

				// Deletes are dispatched before the deleted-item check, so a delete is never
				// suppressed by its own entry in the lookup.
				if (e as ItemDeletedEventArgs != null)
				{
					this.OnItemDeleted((ItemDeletedEventArgs)e);
					continue;
				}

				ItemChangedEventArgs ieca = (e as ItemChangedEventArgs);
				if (ieca != null && deletedItemLookup.Contains(ieca.Item))
					continue;

				if (e as ItemCreatedEventArgs != null)
				{
					this.OnItemCreated((ItemCreatedEventArgs)e);
					processSuccessful = true;
				}
				if (e as DomainModelStoreChangedEventArgs != null)
				{
					this.OnDomainModelStoreChanged((DomainModelStoreChangedEventArgs)e);
					processSuccessful = true;
				}
				if (e as ItemUpdatedEventArgs != null)
				{
					this.OnItemUpdated((ItemUpdatedEventArgs)e);
					processSuccessful = true;
				}
				if (e as ItemListPropertyUpdatedEventArgs != null)
				{
					this.OnItemListPropertyUpdated((ItemListPropertyUpdatedEventArgs)e);
					processSuccessful = true;
				}

				// Any queued type not matched above stops delivery here. The failing event has
				// already been dequeued, and the events behind it stay in the queue.
				if (!processSuccessful)
				{
					throw new InvalidOperationException("Detected unhandled delayed event after resume.");
				}
			}

			// EndResume is raised only when every queued event was delivered without an exception.
			RaiseEndResume();
		}

		/// <summary>
		/// Aggregates all items that were discarded in any of the queued events.
		/// </summary>
		/// <returns>The resulting hash set.</returns>
		private HashSet<Object> GetDeletedItemsFromDelayedEvents()
		{
			// Set semantics: an item deleted several times in the queue counts once. Matching uses
			// the items' own equality.
			return new HashSet<object>((from evt in this.m_DelayedEvents where evt as ItemDeletedEventArgs != null select ((ItemDeletedEventArgs)evt).Item));
		}

		#region IMessageBus Members

		public void AddMessageFilterContribution(IFilterProvider provider)
		{
			// All three fields must be non-empty, because Implementation is later used to build
			// the filter and Name is the lookup key.
			if (string.IsNullOrEmpty(provider.Name)
				|| string.IsNullOrEmpty(provider.Interface)
				|| string.IsNullOrEmpty(provider.Implementation))
			{
				throw new ArgumentException("provider");
			}

			this.EnsureMessageFilterContributionsAreInitialized();

			if (!this.m_MessageFilterProviders.ContainsKey(provider.Name))
			{
				this.m_MessageFilterProviders.Add(provider.Name, provider);
			}
		}
		#endregion

		#region Protected On[EventName] Methods
		protected virtual void OnItemCreated(ItemCreatedEventArgs e)
		{
			EventHandler<ItemCreatedEventArgs> itemCreated;
			// The delegate is copied under the lock and invoked outside it. Handlers can then
			// subscribe or unsubscribe during delivery without blocking, and delivery uses the
			// list as it was at the copy.
			lock (this.m_Lock)
			{
				itemCreated = this.m_ItemCreated;
			}
			if (itemCreated != null)
			{
				// Event notification with filtering mechanism applied
				this.ExecuteEvents(itemCreated, e);
			}
		}

		protected virtual void OnItemUpdated(ItemUpdatedEventArgs e)
		{
			EventHandler<ItemUpdatedEventArgs> itemUpdated;
			lock (this.m_Lock)
			{
				itemUpdated = this.m_ItemUpdated;
			}
			if (itemUpdated != null)
			{
				// Event notification with filtering mechanism applied
				this.ExecuteEvents(itemUpdated, e);
			}
		}

		protected virtual void OnItemListPropertyUpdated(ItemListPropertyUpdatedEventArgs e)
		{
			EventHandler<ItemListPropertyUpdatedEventArgs> itemListPropertyUpdated;
			lock (this.m_Lock)
			{
				itemListPropertyUpdated = this.m_ItemListPropertyUpdated;
			}
			if (itemListPropertyUpdated != null)
			{
				// Event notification with filtering mechanism applied
				this.ExecuteEvents(itemListPropertyUpdated, e);
			}
		}

		protected virtual void OnItemDeleted(ItemDeletedEventArgs e)
		{
			EventHandler<ItemDeletedEventArgs> itemDeleted;
			lock (m_Lock)
			{
				itemDeleted = this.m_ItemDeleted;
			}
			if (itemDeleted != null)
			{
				// Event notification with filtering mechanism applied
				this.ExecuteEvents(itemDeleted, e);
			}
		}

		protected virtual void OnDomainModelStoreChanged(DomainModelStoreChangedEventArgs e)
		{
			EventHandler<DomainModelStoreChangedEventArgs> domainModelStoreChaged;
			lock (this.m_Lock)
			{
				domainModelStoreChaged = this.m_DomainModelStoreChanged;
			}

			if (domainModelStoreChaged != null)
			{
				// Event notification with filtering mechanism applied
				this.ExecuteEvents(domainModelStoreChaged, e);
			}
		}

		protected virtual void OnBeginUpdate(BeginUpdateEventArgs eventArgs)
		{
			EventHandler<BeginUpdateEventArgs> beginUpdate;
			lock (m_Lock)
			{
				beginUpdate = this.m_BeginUpdate;
			}

			if (beginUpdate != null)
			{
				// Begin and end update handlers bypass filtering, and any exception reaches the
				// caller of RaiseBeginUpdate or RaiseEndUpdate.
				beginUpdate(this, eventArgs);
			}
		}

		protected virtual void OnBeforeBeginUpdate(BeginUpdateEventArgs eventArgs)
		{
			// The delegate is read without taking m_Lock, and InvokeSafe is used instead of the
			// filtered path.
			this.m_BeforeBeginUpdate.InvokeSafe(this, eventArgs);
		}

		protected virtual void OnEndUpdate(EndUpdateEventArgs eventArgs)
		{
			EventHandler<EndUpdateEventArgs> endUpdate;
			lock (m_Lock)
			{
				endUpdate = this.m_EndUpdate;
			}

			if (endUpdate != null)
			{
				endUpdate(this, eventArgs);
			}
		}

		protected virtual void OnAfterEndUpdate(EndUpdateEventArgs eventArgs)
		{
			this.m_AfterEndUpdate.InvokeSafe(this, eventArgs);
		}

		protected void OnBeginResume()
		{
			// No event locking here as we won't be ever considered a not-suspended
			// event for synchronization.
			this.m_BeginResume.InvokeSafe(this, new EventArgs());
		}

		protected void OnEndResume()
		{
			// No event locking here as we won't be ever considered a not-suspended
			// event for synchronization.
			this.m_EndResume.InvokeSafe(this, new EventArgs());
		}
		#endregion

		#region Event Declarations
		private EventHandler<ItemCreatedEventArgs> m_ItemCreated;
		private EventHandler<ItemCreatedEventArgs> m_RepositoryItemCreated;
		private EventHandler<ItemUpdatedEventArgs> m_RepositoryItemUpdated;
		private EventHandler<ItemUpdatedEventArgs> m_ItemUpdated;
		private EventHandler<ItemListPropertyUpdatedEventArgs> m_ItemListPropertyUpdated;
		private EventHandler<ItemListPropertyUpdatedEventArgs> m_RepositoryItemListPropertyUpdated;
		private EventHandler<ItemDeletedEventArgs> m_ItemDeleted;
		private EventHandler<ItemDeletedEventArgs> m_RepositoryItemDeleted;
		private EventHandler<DomainModelStoreChangedEventArgs> m_DomainModelStoreChanged;
		private EventHandler<BeginUpdateEventArgs> m_BeforeBeginUpdate;
		private EventHandler<BeginUpdateEventArgs> m_BeginUpdate;
		private EventHandler<EndUpdateEventArgs> m_EndUpdate;
		private EventHandler<EndUpdateEventArgs> m_AfterEndUpdate;
		private EventHandler<EventArgs> m_BeginResume;
		private EventHandler<EventArgs> m_EndResume;
		#endregion

		#region Event Dispatcher Properties
		event EventHandler<ItemCreatedEventArgs> IRepositoryNotifier.ItemCreated
		{
			add { lock (this.m_Lock) this.m_RepositoryItemCreated += value; }
			remove { lock (this.m_Lock) this.m_RepositoryItemCreated -= value; }
		}

		public event EventHandler<ItemCreatedEventArgs> ItemCreated
		{
			add { lock (this.m_Lock) this.m_ItemCreated += value; }
			remove { lock (this.m_Lock) this.m_ItemCreated -= value; }
		}

		event EventHandler<ItemUpdatedEventArgs> IRepositoryNotifier.ItemUpdated
		{
			add { lock (this.m_Lock) this.m_RepositoryItemUpdated += value; }
			remove { lock (this.m_Lock) this.m_RepositoryItemUpdated -= value; }
		}

		public event EventHandler<ItemUpdatedEventArgs> ItemUpdated
		{
			add { lock (this.m_Lock) this.m_ItemUpdated += value; }
			remove { lock (this.m_Lock) this.m_ItemUpdated -= value; }
		}

		event EventHandler<ItemListPropertyUpdatedEventArgs> IRepositoryNotifier.ItemListPropertyUpdated
		{
			add { lock (this.m_Lock) this.m_RepositoryItemListPropertyUpdated += value; }
			remove { lock (this.m_Lock) this.m_RepositoryItemListPropertyUpdated -= value; }
		}

		public event EventHandler<ItemListPropertyUpdatedEventArgs> ItemListPropertyUpdated
		{
			add { lock (this.m_Lock) this.m_ItemListPropertyUpdated += value; }
			remove { lock (this.m_Lock) this.m_ItemListPropertyUpdated -= value; }
		}

		event EventHandler<ItemDeletedEventArgs> IRepositoryNotifier.ItemDeleted
		{
			add { lock (this.m_Lock) this.m_RepositoryItemDeleted += value; }
			remove { lock (this.m_Lock) this.m_RepositoryItemDeleted -= value; }
		}

		public event EventHandler<ItemDeletedEventArgs> ItemDeleted
		{
			add { lock (this.m_Lock) this.m_ItemDeleted += value; }
			remove { lock (this.m_Lock) this.m_ItemDeleted -= value; }
		}

		public event EventHandler<DomainModelStoreChangedEventArgs> DomainModelStoreChanged
		{
			add { lock (this.m_Lock) this.m_DomainModelStoreChanged += value; }
			remove { lock (this.m_Lock) this.m_DomainModelStoreChanged -= value; }
		}

		public event EventHandler<BeginUpdateEventArgs> BeforeBeginUpdate
		{
			add { lock (this.m_Lock) this.m_BeforeBeginUpdate += value; }
			remove { lock (this.m_Lock) this.m_BeforeBeginUpdate -= value; }
		}

		public event EventHandler<BeginUpdateEventArgs> BeginUpdate
		{
			add { lock (this.m_Lock) this.m_BeginUpdate += value; }
			remove { lock (this.m_Lock) this.m_BeginUpdate -= value; }
		}

		public event EventHandler<EndUpdateEventArgs> EndUpdate
		{
			add { lock (this.m_Lock) this.m_EndUpdate += value; }
			remove { lock (m_Lock) this.m_EndUpdate -= value; }
		}

		public event EventHandler<EndUpdateEventArgs> AfterEndUpdate
		{
			add { lock (this.m_Lock) this.m_AfterEndUpdate += value; }
			remove { lock (this.m_Lock) this.m_AfterEndUpdate -= value; }
		}

		public event EventHandler<EventArgs> BeginResume
		{
			add { lock (this.m_Lock) this.m_BeginResume += value; }
			remove { lock (this.m_Lock) this.m_BeginResume -= value; }
		}

		public event EventHandler<EventArgs> EndResume
		{
			add { lock (this.m_Lock) this.m_EndResume += value; }
			remove { lock (this.m_Lock) this.m_EndResume -= value; }
		}
		#endregion

		#region ISuspendableMessageBus Members
		public bool DiscardEvents { get; private set; }

		/// <summary>
		/// A value indicating whether or not the message bus is currently
		/// suspended.
		/// </summary>
		public bool IsSuspended
		{
			get { return this.m_IsSuspended; }
		}

		/// <summary>
		/// Suspends the message bus.
		/// </summary>
		public void Suspend(bool discardEvents)
		{
			// A nested Suspend(false) inside a discarding suspension leaves DiscardEvents on,
			// because only a false-to-true change is recorded.
			this.m_IsSuspended = true;
			bool switchedOnDiscardEvents = false;

			// Multiple suspends are allowed and don't need to have discardEvents set.
			// If a suspend was already issued we keep discarding and maintain 
			// this behavior recursively.
			if (!this.DiscardEvents && discardEvents)
			{
				this.DiscardEvents = true;
				switchedOnDiscardEvents = true;
			}

			// Remember suspension details
			SuspensionInfo details =
				new SuspensionInfo()
					{
						SwitchedOnDiscardEvents = switchedOnDiscardEvents,
						IsSubsequentSuspension = (0 < this.m_SuspensionDetails.Count)
					};
			this.m_SuspensionDetails.Push(details);
		}

		/// <summary>
		/// Resumes the message bus.
		/// </summary>
		public void Resume(bool success)
		{
			if (this.m_SuspensionDetails.Count == 0)
			{
				throw new InvalidOperationException("Resume called more often than Suspend on IMessageBus.");
			}

			// Retrieve suspension details and pristine suspension state
			// the Resume() call is made for
			SuspensionInfo details = this.m_SuspensionDetails.Pop();

			// Only the outermost Resume delivers or clears the queue. For example, Suspend(false),
			// Suspend(false), Resume(true), Resume(true) delivers everything once, on the second
			// Resume.
			if (this.m_SuspensionDetails.Count == 0)
			{
				// If DiscardEvents is still on at the outermost Resume, the queue is neither
				// delivered nor cleared, whatever success is.
				if (!this.DiscardEvents)
				{
					// Actually trigger resume events
					if (success)
					{
						// Process all queued events in queue order
						try
						{
							this.ProcessDelayedEvents();
						}
						finally
						{
							m_IsSuspended = false;
						}
					}
					else
					{
						// Delete all queued events but do not dispatch them.
						this.m_DelayedEvents.Clear();
					}
				}
				// This is cleared after ProcessDelayedEvents, so anything raised by handlers
				// during delivery is still queued rather than raised directly.
				m_IsSuspended = false;
			}

			// Only the suspension that switched discarding on switches it off. For example,
			// Suspend(false), Suspend(true), Resume, Resume: events raised between the inner
			// Suspend and Resume are dropped, and the outer Resume delivers the rest.
			if (details.SwitchedOnDiscardEvents)
			{
				// Reset DiscardEvents to its pristine state (value is false when no suspension is active)
				this.DiscardEvents = false;
			}
		}

		#endregion

		#region MessageBus Members
		bool m_IsSuspended = false;
		#endregion

		#region Declaration and Initialization of Private Properties
		/// <summary>
		/// Private holder of <see cref="ObjectBuilderService"/>.
		/// </summary>
		private IObjectBuilderService m_ObjectBuilderService;

		/// <summary>
		/// Private holder of <see cref="ExtensionRegistry"/>.
		/// </summary>
		private IExtensionRegistry m_ExtensionRegistry;

		/// <summary>
		/// Private holder of the <see cref="Log"/> property.
		/// </summary>
		private ILog m_Log;
		#endregion

		#region IMessageBus Members

		public void RegisterMessageFilter<THandler>(THandler handler, IFilter<EventArgs> filter)
		{
			if (this.m_FilteredEventsEnabled == false)
			{
				// Registration fails rather than being stored without effect, because filters are
				// only evaluated on the filtered path.
				throw new InvalidOperationException("Filtering of events is disabled. Set 'FilteredEventsEnabled' to true in App.config if you want to use filtering (note: this may be a performance issue)");
			}
			IList<IFilter<EventArgs>> handlerFilters;
			// The same filter instance is not added twice for one handler.
			if (!this.RegisteredMessageFilters.ContainsKey(handler))
			{
				handlerFilters = new List<IFilter<EventArgs>>();
				handlerFilters.Add(filter);
				this.RegisteredMessageFilters.Add(handler, handlerFilters);
			}
			else
			{
				handlerFilters = this.RegisteredMessageFilters[handler];
				if (!handlerFilters.Contains(filter))
				{
					handlerFilters.Add(filter);
				}
			}
		}

		public IFilter<Object> CreateMessageFilterInstance(string name)
		{
			this.EnsureMessageFilterContributionsAreInitialized();

			// An unknown name is reported before a missing ObjectBuilderService.
			if (!this.m_MessageFilterProviders.ContainsKey(name))
			{
				throw new InvalidOperationException("Unknown message filter name: " + name + " - can not create instance:");
			}
			if (this.m_ObjectBuilderService == null)
			{
				throw new InvalidOperationException("Cannot build IMessageFilter instances without ObjectBuilderService.");
			}

			IFilterProvider provider = this.m_MessageFilterProviders[name];
			// The type is built from provider.Implementation, and the name only selects the
			// provider.
			return this.m_ObjectBuilderService.BuildTransient<IFilter<Object>>(provider.Implementation);
		}

		public void ClearMessageFilter<THandler>(THandler handler)
		{
			if (this.RegisteredMessageFilters.ContainsKey(handler))
			{
				RegisteredMessageFilters.Remove(handler);
			}
		}

		public void RemoveMessageFilter<THandler>(THandler handler, IFilter<EventArgs> filter)
		{
			if (this.RegisteredMessageFilters.ContainsKey(handler))
			{
				IList<IFilter<EventArgs>> handlerFilters = this.RegisteredMessageFilters[handler];
				if (handlerFilters.Contains(filter))
				{
					// An empty list is left in place. The handler then receives every event, the
					// same as if it had been cleared.
					handlerFilters.Remove(filter);
				}
			}
		}
		#endregion

		#region MessageBus Members
		public void RaiseItemCreated(Object item)
		{
			// Notify Repository (always - don't pollute main message bus events with repository
			// noise)
			this.m_RepositoryItemCreated.InvokeSafe(
				this,
				new ItemCreatedEventArgs(item, this.m_ActiveOperation));


			// Notify MessageBus
			if (this.m_IsSuspended)
			{
				if (!this.DiscardEvents)
				{
					// Defer event notification
					this.m_DelayedEvents.Enqueue(new ItemCreatedEventArgs(item, this.m_ActiveOperation));
				}
				else
				{
					// Suppress events - shut down filter
				}
			}
			else
			{
				// Raise event
				this.OnItemCreated(new ItemCreatedEventArgs(item, this.m_ActiveOperation));
			}
		}

		public void RaiseItemUpdated(object item, string updatedProperty, object oldValue, object newValue)
		{
			// Notify Repository (always - don't pollute main message bus events with repository noise)
			this.m_RepositoryItemUpdated.InvokeSafe(
				this,
				new ItemUpdatedEventArgs(item, updatedProperty, oldValue, newValue, this.m_ActiveOperation));

			// Notify MessageBus
			if (this.m_IsSuspended)
			{
				if (!this.DiscardEvents)
				{
					// Defer event notification
					this.m_DelayedEvents.Enqueue(new ItemUpdatedEventArgs(item, updatedProperty, oldValue, newValue, this.m_ActiveOperation));
				}
				else
				{
					// Suppress events - shut down filter
				}
			}
			else
			{
				// Raise event
				this.OnItemUpdated(new ItemUpdatedEventArgs(item, updatedProperty, oldValue, newValue, this.m_ActiveOperation));
			}
		}

		public void RaiseItemDeleted(object item)
		{
			this.RaiseItemDeleted(new ItemDeletedEventArgs(item, this.m_ActiveOperation));
		}

		public void RaiseItemDeleted(object item, System.Collections.Generic.IDictionary<Type, ISet> deleteSubgraph)
		{
			this.RaiseItemDeleted(new ItemDeletedEventArgs(item, deleteSubgraph, this.m_ActiveOperation));
		}

		private void RaiseItemDeleted(ItemDeletedEventArgs args)
		{
			// Notify Repository (always - don't pollute main message bus events with repository noise)
			this.m_RepositoryItemDeleted.InvokeSafe(
				this,
				args);

			// Notify MessageBus
			if (this.m_IsSuspended)
			{
				if (!this.DiscardEvents)
				{
					// Defer event notification
					this.m_DelayedEvents.Enqueue(args);
				}
				else
				{
					// Suppress events - shut down filter
				}
			}
			else
			{
				// Raise event
				this.OnItemDeleted(args);
			}
		}

		public void RaiseItemListPropertyUpdated(object item, String updatedProperty,
												ListPropertyOperation operation, Object affectedEntry)
		{
			// Notify Repository (always - don't pollute main message bus events with repository noise)
			this.m_RepositoryItemListPropertyUpdated.InvokeSafe(
				this,
				new ItemListPropertyUpdatedEventArgs(item, updatedProperty, operation, affectedEntry,
				this.m_ActiveOperation));

			// Notify MessageBus
			if (this.m_IsSuspended)
			{
				if (!this.DiscardEvents)
				{
					// Defer event notification
					this.m_DelayedEvents.Enqueue(new ItemListPropertyUpdatedEventArgs(item, updatedProperty, operation,
							affectedEntry, this.m_ActiveOperation));
				}
				else
				{
					// Suppress events - shut down filter                   
				}
			}
			else
			{
				// Raise event
				this.OnItemListPropertyUpdated(new ItemListPropertyUpdatedEventArgs(item, updatedProperty, operation,
							affectedEntry, this.m_ActiveOperation));
			}
		}

		public void RaiseDomainModelStoreChanged(DomainModelStoreEventType eventType, IDomainModelStore affectedStore)
		{
			// Store changes have no repository notification, and their args carry no operation.
			if (this.m_IsSuspended)
			{
				if (!this.DiscardEvents)
				{
					// Defer event notification
					this.m_DelayedEvents.Enqueue(new DomainModelStoreChangedEventArgs(eventType, affectedStore));
				}
				else
				{
					// Suppress events - shut down filter
				}
			}
			else
			{
				// Raise event
				this.OnDomainModelStoreChanged(new DomainModelStoreChangedEventArgs(eventType, affectedStore));
			}
		}

		public IOperation RaiseBeginUpdate(Object rootObject, bool eventProcessingDelayed)
		{
			return this.RaiseBeginUpdate(rootObject, eventProcessingDelayed, null);
		}

		public IOperation RaiseBeginUpdate(Object rootObject, bool eventProcessingDelayed,
											String description)
		{
			// Each call replaces the active operation. Events raised afterwards carry it, and it
			// stays set after RaiseEndUpdate until the next begin.
			this.m_ActiveOperation = new Operation(rootObject, eventProcessingDelayed);
			this.m_ActiveOperation.Description = description;

			BeginUpdateEventArgs args = new BeginUpdateEventArgs(this.m_ActiveOperation);
			// BeforeBeginUpdate listeners always run before BeginUpdate listeners, and both
			// receive the same args.
			this.OnBeforeBeginUpdate(args);
			this.OnBeginUpdate(args);
			return this.m_ActiveOperation;
		}

		public void RaiseEndUpdate(IOperation operation)
		{
			// End updated operation
			this.OnEndUpdate(new EndUpdateEventArgs(operation));
			// Each phase gets its own args instance for the same operation.
			this.OnAfterEndUpdate(new EndUpdateEventArgs(operation));
		}
		#endregion

		private void RaiseBeginResume()
		{
			this.OnBeginResume();
		}

		private void RaiseEndResume()
		{
			this.OnEndResume();
		}

		/// <summary>
		/// One instance is kept per Suspend call, on a stack, so each Resume undoes exactly its own
		/// Suspend.
		/// </summary>
		private class SuspensionInfo
		{
			public bool SwitchedOnDiscardEvents { get; set; }

			public bool IsSubsequentSuspension { get; set; }
		}
	}
}

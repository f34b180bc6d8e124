using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

using Ixvivex.Core.Runtime;
using Ixvivex.Core.Runtime.Parameterization;
using Ixvivex.Core.Utilities;
using Ixvivex.Core.Utilities.Enumerable;
using Ixvivex.Rules;

namespace Ixvivex.GraphMediator
{
	/// <summary>
	/// Adapter base class that allows simple traversal of the
	/// tree of nodes within an certain logical net.
	/// </summary>
	public abstract class GraphNet : IGraphNet
	{
		/// <summary>
		/// Stored at construction; nothing in this class reads it.
		/// </summary>
		private readonly ILogProvider m_LogProvider;

		/// <summary>
		/// Every add, connect, reconnect and remove goes through this engine; a null engine makes
		/// each of them throw on first use.
		/// </summary>
		private readonly IRuleEngine m_RuleEngine;

		// Lazy list of listeners
		private List<IGraphNetEventListener> m_Listeners;

		/// <summary>
		/// Initializes a new instance of the <see cref="GraphNet"/> class.
		/// </summary>
		/// <param name="logProvider">The log writer.</param>
		/// <param name="ruleEngine">The rule engine.</param>
		public GraphNet(ILogProvider logProvider, IRuleEngine ruleEngine)
		{
			// Neither argument is checked for null, so failures show up later, when an operation
			// runs.
			m_LogProvider = logProvider;
			m_RuleEngine = ruleEngine;
		}

		/// <summary>
		/// Gets the rule engine.
		/// </summary>
		protected IRuleEngine RuleEngine
		{
			get { return m_RuleEngine; }
		}

		/// <summary>
		/// Gets a value indicating if only connections between unique
		/// elements are allowd.
		/// </summary>
		public abstract bool HasUniqueConnections { get; }

		/// <summary>
		/// Gets called to configure the managed net.
		/// </summary>
		/// <param name="net">The net to configure.</param>
		protected abstract void DoConfigureManagedNet(object net);

		/// <summary>
		/// Gets the managed net.
		/// </summary>
		public abstract object ManagedNet { get; }

		/// <summary>
		/// Gets a read only collection of nodes.
		/// </summary>
		public abstract Ixvivex.Core.Utilities.IReadOnlyCollection<object> Nodes { get; }
 
		/// <summary>
		/// Gets a read only collection of edges.
		/// </summary>
		public abstract Ixvivex.Core.Utilities.IReadOnlyCollection<object> Edges { get; }

		/// <summary>
		/// Configures the model element with a given model object.
		/// </summary>
		/// <param name="net">The net to configure.</param>
		void IConfigurable<object>.Configure(object net)
		{
			// Explicit interface implementation, so configuration is only reachable through
			// IConfigurable and subclasses supply the real work.
			DoConfigureManagedNet(net);
		}

		// Creates the listener list on first use.
		private void InitEventListenerListIfNecessary()
		{
			// The list is created on demand so nets that never get listeners do not allocate it.
			if (m_Listeners == null)
			{
				m_Listeners = new List<IGraphNetEventListener>();
			}
		}

		/// <summary>
		/// Gets the currently registered event listeners.
		/// </summary>
		public IEnumerable<IGraphNetEventListener> EventListeners
		{
			get
			{
				// Callers always get a list, possibly empty, never null.
				InitEventListenerListIfNecessary();
				return m_Listeners;
			}
		}

		/// <summary>
		/// Returns a value indicating if a graph net event listener is registered.
		/// </summary>
		public bool IsEventListenerRegistered(IGraphNetEventListener listener)
		{
			// Contains uses the listener's equality, so two equal listeners count as one
			// registration.
			InitEventListenerListIfNecessary();
			return m_Listeners.Contains(listener);
		}

		/// <summary>
		/// Adds a graph net event listener.
		/// </summary>
		/// <param name="listener">The listener to add.</param>
		public void RegisterEventListener(IGraphNetEventListener listener)
		{
			InitEventListenerListIfNecessary();
			// Registering twice is ignored, so a listener is told of each change only once.
			if (!IsEventListenerRegistered(listener))
			{
				m_Listeners.Add(listener);
			}
		}

		/// <summary>
		/// Removes a graph net event listener.
		/// </summary>
		/// <param name="listener">The listener to remove.</param>
		public void UnregisterEventListener(IGraphNetEventListener listener)
		{
			InitEventListenerListIfNecessary();
			// Removing an unregistered listener has no effect and raises no error.
			m_Listeners.Remove(listener);
		}

		/// <summary>
		/// Events are on by default; when off, listeners get no change callbacks, but ProcessStack
		/// is still called at the end of each operation.
		/// </summary>
		private bool m_RaiseEvents = true;

		/// <summary>
		/// Gets or sets a value indicating if events should be raised.
		/// </summary>
		public bool RaiseEvents
		{
			get { return m_RaiseEvents; }
			set { m_RaiseEvents = value; }
		}

		#region IGraphNet members

		/// <summary>
		/// Adds an extension object to the graph net.
		/// </summary>
		/// <param name="extensionObject">The element to add.</param>
		/// <returns>
		/// If this method returns true, the added object
		/// is returned as result data.
		/// </returns>
		public virtual IEnumerable<object> AddExtensionObject(object extensionObject)
		{
			// Null is rejected before the rules run so no rule ever sees a missing extension
			// object.
			if (extensionObject == null)
			{
				throw new ArgumentNullException("extensionObject");
			}

			// The managed net is passed alongside the graph net adapter so rules can work on
			// either.
			var parameter = new IParameter[]
			{
				new Parameter("extensionObject", extensionObject),
				new Parameter("net", this.ManagedNet)
			};

			// Runs with the executing instance, so compliant rules carry out the change, not only
			// check it.
			var result = m_RuleEngine.CheckRulesForTarget(
				ExecuteOnAtLeastOneComplianceRule.Instance,
				"graphMediator.addExtensionObject",
				CreateContextParameter(null, null, null, null, parameter));

			// if PreCheck==ok * Execute
			// * Notify event listener
			return this.NotifyGraphNetEventListenersFromRuleExecutionResult(result, GraphNetChangedEventType.ExtensionObjectAdded);
		}

		/// <summary>
		/// Adds a node (element) without a connection to the graph net.
		/// </summary>
		/// <param name="node">The node to add.</param>
		/// <returns>
		/// If this method returns true, the added node is
		/// returned as result data.
		/// </returns>
		public virtual IEnumerable<object> AddNode(object node)
		{
			// Null nodes are rejected up front, unlike CanAddNode, which passes a null node on to
			// the rules.
			if (node == null)
			{
				throw new ArgumentNullException("node");
			}

			var parameter = new IParameter[]
			{
				new Parameter("element", node),
				new Parameter("net", this.ManagedNet)
			};

			// The same context key as CanAddNode, so the pre-check and the real add consult the
			// same rule set.
			var result = m_RuleEngine.CheckRulesForTarget(
				ExecuteOnAtLeastOneComplianceRule.Instance,
				"graphMediator.addNode",
				CreateContextParameter(null, null, null, null, parameter));

			// if PreCheck==ok * Execute
			// * Notify event listener
			return this.NotifyGraphNetEventListenersFromRuleExecutionResult(result, GraphNetChangedEventType.NodeAdded);
		}

		/// <summary>
		/// Pre-Checks if a node can be added to the actual graph net.
		/// </summary>
		/// <returns>
		/// Returns the pre-check result.
		/// </returns>
		public virtual bool CanAddNode(object node, out string reason)
		{
			// No null check here; a null node still reaches the rules as an "element" parameter.
			var parameter = new IParameter[]
			{
				new Parameter("element", node),
				new Parameter("net", this.ManagedNet)
			};

			// The check-only instance evaluates conditions without running any rule action, so the
			// net is left unchanged.
			var result = m_RuleEngine.CheckRulesForTarget(
				ExecuteOnAtLeastOneComplianceRule.CheckOnlyInstance,
				"graphMediator.addNode",
				CreateContextParameter(null, null, null, null, parameter));

			// The reason is copied from the overall result even on success, so it may hold a
			// message when true is returned.
			reason = result.Message;
			// An empty result means no rule applied, which counts as refusal, not permission.
			return result.Succeeded && !result.IsEmpty;
		}

		/// <summary>
		/// Performs a connect operation between nodes or between nodes and edges.
		/// </summary>
		/// <param name="src">The src can either be a node or an edge within the net.</param>
		/// <param name="dest">The dest can either be a node or an edge within the net.</param>
		/// <param name="edge">The edge to connect with. Can be null if src/dest are nodes.</param>
		/// <returns>Returns the added connection.</returns>
		public virtual IEnumerable<object> Connect(object src, object dest, object edge)
		{
			// execute the rules and notify the event listener.
			var result = this.RuleEngine.CheckRulesForTarget(
						ExecuteOnAtLeastOneComplianceRule.Instance,
						"graphMediator.connect",
						CreateContextParameter(
							src,
							dest,
							edge,
							null,
							new Parameter("reconnect", false)));

			// Each item in the result data produces one ConnectionAdded event.
			return this.NotifyGraphNetEventListenersFromRuleExecutionResult(result, GraphNetChangedEventType.ConnectionAdded);
		}

		/// <summary>
		/// Builds the rule context; the graph net itself is always present, which is what
		/// GraphMediatorRule.ValidateContext checks for.
		/// </summary>
		private IDictionary<string, IParameter> CreateContextParameter(object src, object dest, object edge, IEnumerable<object> elements, params IParameter[] customParameter)
		{
			var parameters = new ParameterDictionary()
				{
					// The GraphNet adapter object
					new Parameter("graphNet", this)
				};

			// Null values are skipped, so rules see a missing key rather than a key with a null
			// value; Connect passes null arguments on this way.
			AddContextParameter("source", src, parameters);

			AddContextParameter("destination", dest, parameters);

			AddContextParameter("edge", edge, parameters);

			// Custom parameters are added after the standard ones; reusing a standard key would
			// collide with the entry already added.
			AddContextParameter("elements", elements, parameters);

			// Add additional custom parameters.
			parameters.AddRange(customParameter);

			return parameters;
		}

		private static void AddContextParameter(string id, object value, ParameterDictionary parameters)
		{
			if (value != null)
			{
				parameters.Add(new Parameter(id, value));
			}
		}

		/// <summary>
		/// Performs a "reconnect" operation between nodes or between nodes and edges.
		/// </summary>
		/// <param name="src">The src can either be a node or an edge within the net.</param>
		/// <param name="dest">The dest can either be a node or an edge within the net.</param>
		/// <param name="edge">The edge to connect with. Can be null if src/dest are nodes.</param>
		/// <returns>Returns the added connection.</returns>
		public virtual IEnumerable<object> Reconnect(object src, object dest, object edge)
		{
			// Unlike Connect, reconnect requires both ends; only the edge may be null.
			if (src == null)
			{
				throw new ArgumentNullException("src");
			}

			if (dest == null)
			{
				throw new ArgumentNullException("dest");
			}

			// execute the rules and notify the event listener.
			var result = this.RuleEngine.CheckRulesForTarget(
				ExecuteOnAtLeastOneComplianceRule.Instance,
				"graphMediator.reconnect",
				CreateContextParameter(
					src,
					dest,
					edge,
					null,
					new Parameter("reconnect", true)));

			// if PreCheck==ok * Execute
			// * Notify event listener
			return this.NotifyGraphNetEventListenersFromRuleExecutionResult(result, GraphNetChangedEventType.ConnectionReconnected);
		}

		/// <summary>
		/// Pre-Checks if a connect operation can be performed between nodes or between nodes and edges.
		/// </summary>
		/// <param name="src">The src can either be a node or an edge within the net.</param>
		/// <param name="dest">The dest can either be a node or an edge within the net.</param>
		/// <param name="edge">The edge to connect with. Can be null if src/dest are nodes.</param>
		public virtual bool CanConnect(object src, object dest, object edge, out string reason)
		{
			var result = this.RuleEngine.CheckRulesForTarget(
						ExecuteOnAtLeastOneComplianceRule.CheckOnlyInstance,
						"graphMediator.connect",
						CreateContextParameter(
							src,
							dest,
							edge,
							null,
							new Parameter("reconnect", false)));

			// Set up front because an out parameter must be assigned on every return path.
			reason = string.Empty;

			// Succeeded at least one rule succeeded.
			if (result.Succeeded && !result.IsEmpty)
			{
				// Success returns an empty reason, even if the result carried a message.
				return true;
			}

			// there was no successfull rule, try to find errors
			IList<IRuleExecutionResult> failedRules =
				result.Composites.Where(r => r.Severity == RuleSeverity.Error).ToList();

			// Only Error-severity composites give a reason; if none exist the method returns false
			// with an empty reason.
			if (failedRules.Any())
			{
				// When several rules fail, only the first error message is reported.
				reason = failedRules.First().Message;
			}

			return false;
		}

		/// <summary>
		/// Pre-Checks if a reconnect operation can be performed between nodes or between
		/// nodes and edges.
		/// </summary>
		/// <param name="src">The src can either be a node or an edge within the net.</param>
		/// <param name="dest">The dest can either be a node or an edge within the net.</param>
		/// <param name="edge">The edge to connect with. Can be null if src/dest are nodes.</param>
		public virtual bool CanReconnect(object src, object dest, object edge)
		{
			// The same context key and reconnect flag as Reconnect, so this predicts what the real
			// call would do.
			var result = this.RuleEngine.CheckRulesForTarget(
						ExecuteOnAtLeastOneComplianceRule.CheckOnlyInstance,
						"graphMediator.reconnect",
						CreateContextParameter(
							src,
							dest,
							edge,
							null,
							new Parameter("reconnect", true)));

			// Succeeded at least one rule succeeded.
			return result.Succeeded && !result.IsEmpty;
		}

		/// <summary>
		/// Pre-Checks if an extension object can be added to the graph net.
		/// </summary>
		/// <param name="extensionObject">The element to check if it can added.</param>
		/// <returns>
		/// If this method returns true, the symbol can be added to the graph.
		/// </returns>
		public virtual bool CanAddExtensionObject(object extensionObject)
		{
			if (extensionObject == null)
			{
				throw new ArgumentNullException("extensionObject");
			}

			var parameter = new IParameter[]
			{
				new Parameter("extensionObject", extensionObject),
				new Parameter("net", this.ManagedNet)
			};

			var result = m_RuleEngine.CheckRulesForTarget(
				ExecuteOnAtLeastOneComplianceRule.CheckOnlyInstance,
				"graphMediator.addExtensionObject",
				CreateContextParameter(null, null, null, null, parameter));

			// As with the other checks, no applicable rule means the extension object cannot be
			// added.
			return result.Succeeded && !result.IsEmpty;
		}

		/// <summary>
		/// Removes a node or an edge from the graph net.
		/// </summary>
		/// <param name="elements">The elements to remove.</param>
		public virtual void RemoveElements(IEnumerable<object> elements)
		{
			// A null collection throws, while an empty one is passed on to the rules.
			if (elements == null)
			{
				throw new ArgumentNullException("elements");
			}

			// The returned items are discarded; callers learn what was removed only through
			// ElementsRemoved events.
			var result = m_RuleEngine.CheckRulesForTarget(
				ExecuteOnAtLeastOneComplianceRule.Instance,
				"graphMediator.removeElements",
				CreateContextParameter(null, null, null, elements));

			// if PreCheck==ok * Execute
			// * Notify event listener
			this.NotifyGraphNetEventListenersFromRuleExecutionResult(result, GraphNetChangedEventType.ElementsRemoved);
		}

		/// <summary>
		/// Pre-Checks if a remove operation can be performed for the passed elements.
		/// </summary>
		/// <param name="elements">The elements to remove.</param>
		public virtual bool CanRemoveElements(IEnumerable<object> elements)
		{
			if (elements == null)
			{
				throw new ArgumentNullException("elements");
			}

			var result = this.RuleEngine.CheckRulesForTarget(
				ExecuteOnAtLeastOneComplianceRule.CheckOnlyInstance,
				"graphMediator.removeElements",
				CreateContextParameter(null, null, null, elements));

			// Succeeded at least one rule succeeded.
			return result.Succeeded && !result.IsEmpty;
		}

		#endregion

		#region Support Methods

		/// <summary>
		/// Notifies the event listeners.
		/// </summary>
		/// <param name="changedType">Type of the changed.</param>
		/// <param name="affectedElement">The affected element.</param>
		protected virtual void NotifyGraphNetEventListener(GraphNetChangedEventType changedType, object affectedElement)
		{
			// With events off the loop is skipped entirely; the operation itself has already been
			// carried out by the rules.
			if (this.RaiseEvents)
			{
				// A listener that registers or unregisters during this callback changes the list
				// being enumerated, which makes List enumeration throw.
				foreach (IGraphNetEventListener l in this.EventListeners)
				{
					switch (changedType)
					{
						// Each listener gets a new args object, so one listener cannot affect what
						// the next one receives.
						case GraphNetChangedEventType.NodeAdded:
							l.NodeAdded(this, new GraphNetChangedEventArgs(affectedElement, changedType));
							break;
						case GraphNetChangedEventType.ConnectionAdded:
							l.ConnectionAdded(this, new GraphNetChangedEventArgs(affectedElement, changedType));
							break;
						case GraphNetChangedEventType.ConnectionReconnected:
							l.ConnectionReconnected(this, new GraphNetChangedEventArgs(affectedElement, changedType));
							break;
						case GraphNetChangedEventType.ElementModified:
							l.ElementModified(this, new GraphNetChangedEventArgs(affectedElement, changedType));
							break;

						case GraphNetChangedEventType.ElementsRemoved:
							l.ElementsRemoved(this, new GraphNetChangedEventArgs(affectedElement, changedType));
							break;

						case GraphNetChangedEventType.ExtensionObjectAdded:
							l.ExtensionObjectAdded(this, new GraphNetChangedEventArgs(affectedElement, changedType));
							break;
						// Unknown has no case, so raising it throws whenever events are on and at
						// least one listener is registered.
						default:
							throw new NotSupportedException(
								string.Format(
									CultureInfo.InvariantCulture,
									"Action type '{0}' not supported.",
									(int)changedType));
					}
				}
			}
		}

		/// <summary>
		/// Turns rule result data into events and returns the affected items to the caller.
		/// </summary>
		private IEnumerable<object> NotifyGraphNetEventListenersFromRuleExecutionResult(IRuleExecutionResult ruleExecutionResult, GraphNetChangedEventType eventType)
		{
			// Without result data nothing is notified and ProcessStack is not called either.
			if (ruleExecutionResult.ResultData == null)
			{
				return new EmptyEnumerable<object>();
			}

			// A single object is wrapped in a one-item list; a string result is an IEnumerable of
			// char, not of object, so it is wrapped too.
			var items = ruleExecutionResult.ResultData as IEnumerable<object> ?? new List<object>() { ruleExecutionResult.ResultData };

			foreach (object item in items)
			{
				this.NotifyGraphNetEventListener(eventType, item);
			}

			// Called after all item events so listeners can process what they collected for the
			// whole operation at once.
			MarkEndOfOperation();

			return items;
		}

		private void MarkEndOfOperation()
		{
			// Not gated by RaiseEvents, so listeners are asked to process their stack even when
			// change events were suppressed.
			foreach (var eventListener in this.EventListeners)
			{
				eventListener.ProcessStack();
			}
		}

		#endregion .. Support Methods ..

		/// <summary>
		/// Performs application-defined tasks associated with
		/// freeing, releasing, or resetting unmanaged resources.
		/// </summary>
		public void Dispose()
		{
			// Dispose(true) does nothing here and IsDisposed is never set in the code shown;
			// subclasses override Dispose(bool) to release their own resources.
			this.Dispose(true);
		}

		/// <summary>
		/// Gets a value indicating whether this instance is disposed.
		/// </summary>
		/// <value>
		///   <c>true</c> if this instance is disposed; otherwise, <c>false</c>.
		/// </value>
		protected bool IsDisposed { get; private set; }

		/// <summary>
		/// Performs application-defined tasks
		/// associated with freeing, releasing,
		/// or resetting unmanaged resources.
		/// </summary>
		/// <param name="disposing">Indicates of being called from the <see cref="System.IDisposable.Dispose"/>
		/// method. If false, the call is made from the finalizer.
		/// </param>
		protected virtual void Dispose(bool disposing)
		{
		}
	}
}

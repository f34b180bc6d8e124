/*
 * Mediates between a graphical document and the logical graph net. Each public editing call sets
 * an action flag, pushes a fresh change list and asks the net to change. It then reads the events
 * the net reported through the listener callbacks, creates or removes graphical objects
 * accordingly and pops the list. Events arriving outside such a call are stored too, and
 * ProcessStack later passes them to the abstract Handle methods. Connect and reconnect outcomes
 * that are not one plain event go to handler extensions. Configure(IGraphNet) must run first and
 * registers the controller as listener.
 */
namespace Ixvivex.GraphMediator.UI
{
  using System;
  using System.Collections.Generic;
  using System.Drawing;
  using System.Linq;

  using Ixvivex.Core.Runtime;
  using Ixvivex.Core.Runtime.Parameterization;
  using Ixvivex.Core.Utilities;
  using Ixvivex.GraphMediator.UI.Resources;

  [ExtensionPoint("ixvivex.graphMediator.connectHandlers", "ixvivex.graphMediator.ui")]
  [ExtensionPoint("ixvivex.graphMediator.reconnectHandlers", "ixvivex.graphMediator.ui")]
  public abstract class GraphicalController : IGraphicalController, IGraphNetEventListener, IDisposable, IConfigurable<IGraphNet>, IConfigurable<IGraphNetEditor>
  {
    /// <summary>
    /// Connect handlers keyed by extension id. ConnectCore consults them only when the net's
    /// reaction is not a single ConnectionAdded event.
    /// </summary>
    private readonly IDictionary<string, IGraphNetChangedHandler> m_ConnectHandlers =
      new Dictionary<string, IGraphNetChangedHandler>();

    private readonly IDictionary<string, IGraphNetChangedHandler> m_ReconnectHandlers =
      new Dictionary<string, IGraphNetChangedHandler>();

    /// <summary>
    /// One list of recorded events per nesting level. StoreEvent appends to the top list, and each
    /// editing call pushes its own list and pops it at the end, which keeps that call's events
    /// apart from ones stored earlier.
    /// </summary>
    private readonly Stack<IList<GraphNetChangedEventArgs>> m_GraphNetChanges = new Stack<IList<GraphNetChangedEventArgs>>();

    private readonly IExtensionRegistry m_ExtensionRegistry;

    /// <summary>
    /// Set while a public editing method runs. ProcessStack returns early while it is set, leaving
    /// the events of the current call to that call.
    /// </summary>
    private bool m_GraphicalActionActive;

    private IGraphNet m_GraphNet;

    private IGraphNetEditor m_GraphNetEditor;

    protected Stack<IList<GraphNetChangedEventArgs>> GraphNetChanges
    {
      get { return m_GraphNetChanges; }
    }

    protected GraphicalController(IExtensionRegistry extensionRegistry)
    {
      if (extensionRegistry == null)
      {
        throw new ArgumentNullException("extensionRegistry");
      }

      m_ExtensionRegistry = extensionRegistry;
      Initialize();
    }

    /// <summary>
    /// An extension is used only if its implementation type name resolves through Type.GetType to a
    /// type implementing IGraphNetChangedHandler. An unresolved name yields null, which
    /// IsAssignableFrom treats as not assignable. Two extensions with the same id make
    /// Dictionary.Add throw during construction.
    /// </summary>
    private void Initialize()
    {
      foreach (var connectionHandlerExtension in m_ExtensionRegistry.GetExtensions("ixvivex.graphMediator.connectHandlers"))
      {
        if (connectionHandlerExtension.HasImplementation && 
            typeof(IGraphNetChangedHandler).IsAssignableFrom(Type.GetType(connectionHandlerExtension.Implementation)))
        {
          m_ConnectHandlers.Add(connectionHandlerExtension.Id, connectionHandlerExtension.BuildTransient<IGraphNetChangedHandler>());
        }
      }

      foreach (var reconnectionHandlerExtension in m_ExtensionRegistry.GetExtensions("ixvivex.graphMediator.reconnectHandlers"))
      {
        if (reconnectionHandlerExtension.HasImplementation &&
            typeof(IGraphNetChangedHandler).IsAssignableFrom(Type.GetType(reconnectionHandlerExtension.Implementation)))
        {
          m_ReconnectHandlers.Add(reconnectionHandlerExtension.Id, reconnectionHandlerExtension.BuildTransient<IGraphNetChangedHandler>());
        }
      }
    }

    public IGraphNet GraphNet
    {
      get { return m_GraphNet; }
    }

    public IGraphNetEditor GraphNetEditor
    {
      get { return m_GraphNetEditor; }
    }

    /// <summary>
    /// Both overloads ignore the position or rectangle; the answer depends only on the graph net.
    /// </summary>
    public bool CanAddNode(object node, PointF position, out string reason)
    {
      return GraphNet.CanAddNode(node, out reason);
    }

    public bool CanAddNode(object node, RectangleF rectangle, out string reason)
    {
      return GraphNet.CanAddNode(node, out reason);
    }

    public IEnumerable<IGraphicalObject> AddNode(object node, PointF position)
    {
      return AddNode(node, position, SizeF.Empty);
    }

    public IEnumerable<IGraphicalObject> AddNode(object node, RectangleF rectangle)
    {
      return AddNode(node, rectangle.Location, rectangle.Size);
    }

    private IEnumerable<IGraphicalObject> AddNode(object node, PointF position, SizeF size)
    {
      // The flag is cleared in finally, so it is reset even when the core throws. Every public
      // editing method uses this pattern.
      m_GraphicalActionActive = true;
      try
      {
        return AddNodeCore(node, position, size);
      }
      finally
      {
        m_GraphicalActionActive = false;
      }
    }

    protected virtual IEnumerable<IGraphicalObject> AddNodeCore(object node, PointF position, SizeF size)
    {
      // Adding a node must yield exactly one NodeAdded event. No event, or one event of another
      // type, throws in CheckForExactlyOneSingleEvent, and two or more reach the
      // NotImplementedException.
      PushNewChangeListToStack();
      GraphNet.AddNode(node);

      IEnumerable<IGraphicalObject> result;
      GraphNetChangedEventArgs change;
      if (CheckForExactlyOneSingleEvent(GraphNetChangedEventType.NodeAdded, false, out change))
      {
        result = SingleNodeAdded(change.Element, position, size);
      }
      else
      {
        throw new NotImplementedException("Consult extensions to handle this situation.");
      }

      CleanUpStack();
      return result;
    }

    protected abstract IEnumerable<IGraphicalObject> SingleNodeAdded(object node, PointF position, SizeF size);

    protected abstract void HandleSingleNodeAdded(object element);

    /// <summary>
    /// The list of non-graphical inputs, including graphical objects held back by
    /// ExtractLogicalObjects, is discarded here. Only the returned logical elements are checked.
    /// </summary>
    public bool CanRemoveElements(IEnumerable<object> elements)
    {
      var elementsWithoutLogicalObject = GetObjectsWithoutLogicalElements(elements);
      var logcialObjects = ExtractLogicalObjects(GetGraphicalObjects(elements), elementsWithoutLogicalObject, true);
      return GraphNet.CanRemoveElements(logcialObjects);
    }

    private static IEnumerable<IGraphicalObject> GetGraphicalObjects(IEnumerable<object> elements)
    {
      return elements.Where(element => element is IGraphicalObject).Cast<IGraphicalObject>();
    }

    private static IList<object> GetObjectsWithoutLogicalElements(IEnumerable<object> elements)
    {
      return elements.Where(element => element is IGraphicalObject == false).ToList();
    }

    /// <summary>
    /// Returns the distinct logical elements behind the graphical objects. With the last flag set,
    /// an element is returned only if every graphical object the document holds for it is in the
    /// list; otherwise the graphical object is appended to elementsWithoutLogicalObject, which this
    /// method mutates. Example: if L is drawn by G1 and G2, the list [G1] returns nothing and adds
    /// G1 to that collection, while [G1, G2] returns [L]. With the flag set,
    /// Configure(IGraphNetEditor) must have run.
    /// </summary>
    protected internal virtual IEnumerable<object> ExtractLogicalObjects(
      IEnumerable<IGraphicalObject> graphicalObjects,
      ICollection<object> elementsWithoutLogicalObject,
      bool listOfGraphicalObjectsMustContainAllReferencesForALogicalElement)
    {
      var result = new List<object>();

      var list = graphicalObjects.ToList();
      foreach (var graphicalObject in list)
      {
        var logicalElement = graphicalObject.LogicalElement;
        if (listOfGraphicalObjectsMustContainAllReferencesForALogicalElement)
        {
          if (m_GraphNetEditor.GraphicalDocument.GetGraphicalObjectsFor(logicalElement).All(list.Contains))
          {
            if (result.Contains(logicalElement) == false)
            {
              result.Add(logicalElement);
            }
          }
          else if (elementsWithoutLogicalObject.Contains(graphicalObject) == false)
          {
            elementsWithoutLogicalObject.Add(graphicalObject);
          }
        }
        else
        {
          if (result.Contains(logicalElement) == false)
          {
            result.Add(logicalElement);
          }
        }
      }

      return result;
    }

    public void RemoveElements(IEnumerable<object> elements)
    {
      m_GraphicalActionActive = true;
      try
      {
        RemoveElementsCore(elements);
      }
      finally
      {
        m_GraphicalActionActive = false;
      }
    }

    protected virtual void RemoveElementsCore(IEnumerable<object> elements)
    {
      PushNewChangeListToStack();

      // Materialises the input once, so both filters see the same sequence even when a lazy query
      // is passed.
      var enumerable = elements.ToList();
      var elementsWithoutLogicalObject = GetObjectsWithoutLogicalElements(enumerable);
      var logcialObjects = ExtractLogicalObjects(GetGraphicalObjects(enumerable), elementsWithoutLogicalObject, true);

      GraphNet.RemoveElements(logcialObjects);

      var removedElements = new HashSet<object>();
      // Every event recorded during the removal must be ElementsRemoved. Any other type throws
      // before the document is touched.
      foreach (var change in m_GraphNetChanges.Peek())
      {
        if (change.ChangedEventType == GraphNetChangedEventType.ElementsRemoved)
        {
          removedElements.AddIfNotContained(change.Element);
        }
        else
        {
          throw new NotImplementedException("Consult extensions to handle this situation.");
        }
      }

      // Graphical objects of elements the net actually removed go first. Then come the
      // non-graphical inputs and the held-back graphical objects, which are removed from the
      // document only.
      RemoveFromDocument(GraphNetEditor.GraphicalDocument.GetGraphicalObjectsForMultiple(removedElements).Cast<object>());
      RemoveFromDocument(elementsWithoutLogicalObject);

      CleanUpStack();
    }

    protected abstract void HandleElementRemoved(object element);

    protected abstract void RemoveFromDocument(IEnumerable<object> elements);

    public bool CanConnect(ConnectArguments args, out string reason)
    {
      // Inputs that are not graphical objects, including null, reach the net as null.
      var source = args.Source is IGraphicalObject ? ((IGraphicalObject)args.Source).LogicalElement : null;
      var destination = args.Destiation is IGraphicalObject ? ((IGraphicalObject)args.Destiation).LogicalElement : null;
      var edge = args.Edge is IGraphicalObject ? ((IGraphicalObject)args.Edge).LogicalElement : null;

      return GraphNet.CanConnect(source, destination, edge, out reason);
    }

    public IEnumerable<IGraphicalObject> Connect(ConnectArguments args)
    {
      m_GraphicalActionActive = true;
      try
      {
        return ConnectCore(args);
      }
      finally
      {
        m_GraphicalActionActive = false;
      }
    }

    protected virtual IEnumerable<IGraphicalObject> ConnectCore(ConnectArguments args)
    {
      PushNewChangeListToStack();
      var result = new List<IGraphicalObject>();

      var source = args.Source is IGraphicalObject ? ((IGraphicalObject)args.Source).LogicalElement : null;
      var destination = args.Destiation is IGraphicalObject ? ((IGraphicalObject)args.Destiation).LogicalElement : null;
      var edge = args.Edge is IGraphicalObject ? ((IGraphicalObject)args.Edge).LogicalElement : null;

      GraphNet.Connect(source, destination, edge);

      GraphNetChangedEventArgs change;
      // A single ConnectionAdded event is drawn directly: a graphical object is created for the
      // new connection, attached between the original graphical ends and added to the document. No
      // event or several events go to every connect handler instead, and their results are
      // concatenated; with no handlers the result is empty.
      if (CheckForExactlyOneSingleEvent(GraphNetChangedEventType.ConnectionAdded, true, out change))
      {
        var graphicalObject = GraphNetEditor.GraphicalFactory.CreateGraphicalObjectFor(change.Element);
        ConnectArrow(graphicalObject, args.Source, args.Destiation);
        AddToDocument(graphicalObject);
        result.Add(graphicalObject);
      }
      else
      {
        foreach (var handler in m_ConnectHandlers)
        {
          result.AddRange(handler.Value.EvaluateEventTypesAndExecute(m_GraphNetChanges.Peek(), this, args));
        }
      }

      CleanUpStack();

      return result;
    }

    protected abstract void HandleConnectionAdded(object element);

    protected abstract void ConnectArrow(IGraphicalObject graphicalObject, object from, object to);

    protected abstract void AddToDocument(IGraphicalObject graphicalObject);

    public virtual bool CanReconnect(ConnectArguments args)
    {
      // The casts require source and destination to be graphical objects. A null edge reaches the
      // net as null, but a non-null edge must also be graphical.
      var source = ((IGraphicalObject)args.Source);
      var destination = ((IGraphicalObject)args.Destiation);
      var edge = ((IGraphicalObject)args.Edge);

      var sourceObject = source.LogicalElement;
      var destinationObject = destination.LogicalElement;
      var edgeObject = args.Edge != null ? edge.LogicalElement : null;

      return GraphNet.CanReconnect(sourceObject, destinationObject, edgeObject);
    }

    public IEnumerable<IGraphicalObject> Reconnect(ConnectArguments args)
    {
      m_GraphicalActionActive = true;
      try
      {
        return ReconnectCore(args);
      }
      finally
      {
        m_GraphicalActionActive = false;
      }
    }

    protected virtual IEnumerable<IGraphicalObject> ReconnectCore(ConnectArguments args)
    {
      PushNewChangeListToStack();
      var result = new List<IGraphicalObject>();

      var source = ((IGraphicalObject)args.Source).LogicalElement;
      var destination = ((IGraphicalObject)args.Destiation).LogicalElement;
      // Unlike CanReconnect, this uses as, so an edge that is not a graphical object becomes null
      // here instead of throwing.
      var edge = args.Edge as IGraphicalObject;
      var edgeObject = edge != null ? edge.LogicalElement : null;

      GraphNet.Reconnect(source, destination, edgeObject);

      GraphNetChangedEventArgs change;
      // The direct path needs one ConnectionReconnected event and a graphical edge to rewire.
      // Otherwise, including when the net reported nothing, every reconnect handler receives the
      // recorded events.
      if (CheckForExactlyOneSingleEvent(GraphNetChangedEventType.ConnectionReconnected, true, out change) && edge != null)
      {
        ConnectArrow(edge, args.Source, args.Destiation);
        result.Add(edge);
      }
      else
      {
        foreach (var handler in m_ReconnectHandlers)
        {
          result.AddRange(handler.Value.EvaluateEventTypesAndExecute(m_GraphNetChanges.Peek(), this, args));
        }
      }

      CleanUpStack();

      return result;
    }

    public virtual bool CanAddExtensionObject(object extensionObject, RectangleF rectangle)
    {
      return GraphNet.CanAddExtensionObject(extensionObject);
    }

    public IEnumerable<object> AddExtensionObject(object extensionObject, Func<object, object> graphicalObjectCreator)
    {
      m_GraphicalActionActive = true;
      try
      {
        return AddExtensionObjectCore(extensionObject, graphicalObjectCreator);
      }
      finally
      {
        m_GraphicalActionActive = false;
      }
    }

    protected virtual IEnumerable<object> AddExtensionObjectCore(object extensionObject, Func<object, object> graphicalObjectCreator)
    {
      PushNewChangeListToStack();
      GraphNet.AddExtensionObject(extensionObject);

      IEnumerable<object> result;
      GraphNetChangedEventArgs change;
      // The caller's creator builds the graphical object from the new extension object, and its
      // return value, whatever its type, is the sole result.
      if (CheckForExactlyOneSingleEvent(GraphNetChangedEventType.ExtensionObjectAdded, false, out change))
      {
        var graphicalObject = graphicalObjectCreator(change.Element);

        result = new[] { graphicalObject };
      }
      else
      {
        throw new NotImplementedException("Consult extensions to handle this situation.");
      }

      CleanUpStack();
      return result;
    }

    /// <summary>
    /// Handles events that arrived outside an editing call. While an action is active it returns
    /// without touching the stack. Otherwise it handles and pops the top list, so a list must be
    /// present, as it is after StoreEvent has run; Stack.Peek throws on an empty stack.
    /// </summary>
    public void ProcessStack()
    {
      if (m_GraphicalActionActive)
      {
        return;
      }

      HandleEventsOnStack();
      CleanUpStack();
    }

    private void HandleEventsOnStack()
    {
      // Only NodeAdded, ElementsRemoved and ConnectionAdded are dispatched. Other event types are
      // dropped when the list is popped.
      foreach (var change in GraphNetChanges.Peek())
      {
        switch (change.ChangedEventType)
        {
          case GraphNetChangedEventType.NodeAdded:
            HandleSingleNodeAdded(change.Element);
            break;
          case GraphNetChangedEventType.ElementsRemoved:
            HandleElementRemoved(change.Element);
            break;
          case GraphNetChangedEventType.ConnectionAdded:
            HandleConnectionAdded(change.Element);
            break;
        }
      }
    }

    private void CleanUpStack()
    {
      m_GraphNetChanges.Pop();
    }

    private void PushNewChangeListToStack()
    {
      IList<GraphNetChangedEventArgs> list = new List<GraphNetChangedEventArgs>();
      m_GraphNetChanges.Push(list);
    }

    /// <summary>
    /// Returns true with the event when the top list holds exactly one event of the expected type.
    /// One event of another type throws, and an empty list throws unless mayBeEmpty is set. An
    /// empty list with mayBeEmpty set, or a list of two events, returns false with change set to
    /// null.
    /// </summary>
    private bool CheckForExactlyOneSingleEvent(GraphNetChangedEventType graphNetChangedEventType, bool mayBeEmpty, out GraphNetChangedEventArgs change)
    {
      var list = m_GraphNetChanges.Peek();
      
      if (mayBeEmpty == false && list.Count == 0)
      {
        throw new InvalidOperationException(Messages.CheckForExactlyOneSingleEventNoEventArgs);
      }

      if (list.Count == 1)
      {
        change = list[0];
        if (change.ChangedEventType != graphNetChangedEventType)
        {
          throw new InvalidOperationException(string.Format(Messages.CheckForExactlyOneSingleEventWrongTypeFMT, graphNetChangedEventType));
        }

        return true;
      }

      change = null;
      return false;
    }

    /// <summary>
    /// All listener callbacks funnel into StoreEvent. The event type is read later from the stored
    /// event itself.
    /// </summary>
    public void NodeAdded(object sender, GraphNetChangedEventArgs e)
    {
      StoreEvent(e);
    }

    public void ConnectionAdded(object sender, GraphNetChangedEventArgs e)
    {
      StoreEvent(e);
    }

    public void NodeRemoved(object sender, GraphNetChangedEventArgs e)
    {
      StoreEvent(e);
    }

    public void ElementModified(object sender, GraphNetChangedEventArgs e)
    {
      StoreEvent(e);
    }

    public void ElementsRemoved(object sender, GraphNetChangedEventArgs e)
    {
      StoreEvent(e);
    }

    public void ExtensionObjectAdded(object sender, GraphNetChangedEventArgs e)
    {
      StoreEvent(e);
    }

    public void ConnectionRemoved(object sender, GraphNetChangedEventArgs e)
    {
      StoreEvent(e);
    }

    public void ConnectionReconnected(object sender, GraphNetChangedEventArgs e)
    {
      StoreEvent(e);
    }

    /// <summary>
    /// If no list exists, a new one is pushed first. This is the case when the net changes outside
    /// an editing call with nothing pending.
    /// </summary>
    private void StoreEvent(GraphNetChangedEventArgs e)
    {
      if (m_GraphNetChanges.Count == 0)
      {
        PushNewChangeListToStack();
      }
      
      m_GraphNetChanges.Peek().Add(e);
    }

    /// <summary>
    /// The subclass hook runs before the controller is registered as a listener.
    /// </summary>
    public void Configure(IGraphNet cfg)
    {
      m_GraphNet = cfg;
      DoConfigureGraphNet(cfg);
      m_GraphNet.RegisterEventListener(this);
    }

    protected virtual void DoConfigureGraphNet(IGraphNet cfg)
    {
    }

    public void Configure(IGraphNetEditor cfg)
    {
      m_GraphNetEditor = cfg;
    }

    /// <summary>
    /// Configure(IGraphNet) must have run, since m_GraphNet is dereferenced here. Unregistering
    /// happens only if the listener is still registered.
    /// </summary>
    public virtual void Dispose()
    {
      if (m_GraphNet.IsEventListenerRegistered(this))
      {
        m_GraphNet.UnregisterEventListener(this);
      }
    }
  }
}

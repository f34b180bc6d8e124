using System;
using System.Collections;
using System.Collections.Generic;
using Ixvivex.Core.Runtime;
using Ixvivex.Core.Utilities;
using Ixvivex.Persistence.Internal.Resources;
using Iesi.Collections;
using NHibernate;
using NHibernate.Metadata;
using NHibernate.Persister.Entity;

namespace Ixvivex.Persistence.Internal.Database
{
  /// <summary>
  /// Build dependent objects sub graph for objects to delete.
  /// </summary>
  internal class DeleteObjectSubGraphComposer : IDeleteObjectSubGraphComposer, IDeleteInstanceStatus
  {
    private HashSet<Type> m_IgnoreCascadeDeletingTypes;
    private IDictionary<string, IClassMetadata> m_ClassMetadata;

    /// <summary>
    /// Gets or sets the ignore cascade deleting types.
    /// </summary>
    /// <value>The ignore cascade deleting types.</value>
    public HashSet<Type> IgnoreCascadeDeletingTypes
    {
      get
      {
        if (m_IgnoreCascadeDeletingTypes == null)
        {
          m_IgnoreCascadeDeletingTypes = new HashSet<Type>();
        }

        return m_IgnoreCascadeDeletingTypes;
      }

      set
      {
        m_IgnoreCascadeDeletingTypes = value;
      }
    }

    private readonly ISet m_EntitiesProcessed = new HashedSet();
    private readonly List<object> m_ObjectsRequestedForDeletion = new List<object>();
    private readonly IDictionary<object, Iesi.Collections.Generic.ISet<IDeleteRule>> m_NullableReferenceHandler = new Dictionary<object, Iesi.Collections.Generic.ISet<IDeleteRule>>();


    /// <summary>
    /// Returns all objects with dependent sub graphs.
    /// </summary>
    private ISet GetDependentObjects(object parent)
    {
      // The instance type is used as the key for both the ignore set and the metadata lookup, so
      // types without their own mapping entry fail here.
      Type type = parent.GetInstanceType();

      ISet dependentObjects = new HashedSet();
      // Ignored types contribute no dependents, so the traversal stops at them while they
      // themselves are still added to the delete graph.
      if (IgnoreCascadeDeletingTypes.Contains(type))
      {
        return dependentObjects;
      }

      IClassMetadata entityMetadata;
      if (!ClassMetadata.TryGetValue(type.FullName, out entityMetadata))
      {
        // An unmapped type is only tolerated when it carries IgnoreCascadeDeleteAttribute; any
        // other unmapped type is a configuration error.
        if (TypeIgnoresCascadeDelete(type))
        {
          return dependentObjects;
        }

        throw new InvalidOperationException(string.Format(Messages.GetDependentObjectsNoMetadata, type));
      }

      // The cast assumes every metadata entry is an AbstractEntityPersister, which is what exposes
      // the cascade styles and property names.
      var persister = (AbstractEntityPersister)entityMetadata;

      // for all cascade 'on delete' properties get a set of dependent objects. The cascade styles of the domain properties are stored in the internal
      // array 'PropertyCascadeStyles'. The only way to get access to this field is looking up the index of the property name via look up in array 'PropertyNames'.
      // using cascade style property it is not possible to determine the propertyType.
      for (int index = 0; index < persister.PropertyCascadeStyles.Length; index++)
      {
        // get cascade style of property
        NHibernate.Engine.CascadeStyle propertyCascadeStyle = persister.PropertyCascadeStyles[index];
        // get name of property
        string propertyName = persister.PropertyNames[index];
        // Only cascade styles that cascade the delete action pull the property value into the
        // sub graph.
        if (StyleInidicatesDeleteCascade(propertyCascadeStyle))
        {
          object childObject = entityMetadata.GetPropertyValue(parent, propertyName);
          if (childObject != null)
          {
            var set = childObject as ISet;
            if (set != null)
            {
              // Union returns a new set instead of filling the existing one, so the result has to
              // be assigned back.
              dependentObjects = dependentObjects.Union(set);
            }
            else if (childObject is IEnumerable)
            {
              // Plain collections are copied element by element; duplicates are dropped by the
              // hashed set.
              foreach (var obj in childObject as IEnumerable)
              {
                dependentObjects.Add(obj);
              }
            }
            else if (childObject is IIdentifiable)
            {
              dependentObjects.Add(childObject);
            }
            else
            {
              // Only sets, enumerables and IIdentifiable single references are supported as
              // cascading property values.
              throw new NotImplementedException(string.Format("Property type {0} is not implemented yet.", entityMetadata.GetPropertyValue(parent, propertyName).GetType()));
            }
          }
        }
      }

      return dependentObjects;
    }

    private bool TypeIgnoresCascadeDelete(Type type)
    {
      IgnoreCascadeDeleteAttribute dummyAttr;
      if (type.TryGetAttribute<IgnoreCascadeDeleteAttribute>(out dummyAttr))
      {
        // The type is cached in the ignore set so later lookups return early at the first check in
        // GetDependentObjects.
        IgnoreCascadeDeletingTypes.Add(type);
        return true;
      }

      return false;
    }

    /// <summary>
    /// Returns the first object of the todo list and removes it from the list.
    /// </summary>
    private static object PopEntityFromTodoList(ISet listTodo)
    {
      // Callers only invoke this on a non-empty set, so MoveNext always finds an element.
      var e = listTodo.GetEnumerator();
      e.MoveNext();
      var retVal = e.Current;
      System.Diagnostics.Trace.Assert(listTodo.Remove(retVal), "Entity was not removed from ToDo list.", "Could be the reason why the application hangs and runs in an endless loop. One possibility to resolve this, is to check your Equals override and verify that it is correct.");
      return retVal;
    }

    public DeleteObjectSubGraphComposer(IDictionary<string, IClassMetadata> classMetadata)
    {
      if (classMetadata == null)
      {
        throw new ArgumentNullException("classMetadata");
      }

      m_ClassMetadata = classMetadata;
    }

    public IDictionary<object, Iesi.Collections.Generic.ISet<IDeleteRule>> NullableReferenceHandler
    {
      get
      {
        return m_NullableReferenceHandler;
      }
    }

    private static bool StyleInidicatesDeleteCascade(NHibernate.Engine.CascadeStyle style)
    {
      // Example: a property mapped with "all" or "delete" passes, while "save-update" is excluded.
      return style.DoCascade(NHibernate.Engine.CascadingAction.Delete);
    }

    #region IDeleteObjectSubGraph implementation

    public IDictionary<string, IClassMetadata> ClassMetadata { get { return m_ClassMetadata; } set { m_ClassMetadata = value; } }

    private DefaultValueDictionary<Type, ISet> m_DeleteSubGraph;
    /// <summary>
    /// Dictionary containing multiple sets with objects to be deleted from database. These sets are mapped to a type.
    /// </summary>
    public DefaultValueDictionary<Type, ISet> DeleteSubGraph
    {
      get
      {
        if (m_DeleteSubGraph == null)
        {
          // Each type gets its own set on first access, so callers can add to DeleteSubGraph[type]
          // without checking for the key.
          m_DeleteSubGraph = new DefaultValueDictionary<Type, ISet>(() => new HashedSet());
        }

        return m_DeleteSubGraph;
      }
    }

    private object m_RootObject = null;
    public object RootObject { get { return m_RootObject; } set { m_RootObject = value; } }
    
    private Stack m_RootObjects = new Stack();
    public Stack RootObjects { get { return m_RootObjects; } }

    private ISet m_BrokenInstances = new HashedSet();
    public ISet BrokenInstances { get { return m_BrokenInstances; } }
    #endregion

    #region IDeleteStrategy implementation

    /// <summary>
    /// This function takes a single sdk object and returns the full 
    /// object-sub-graph that the first object does reference via an asocciation.
    /// The function does not check for broken asociations but it does
    /// detect loops in the object-sub-graph.
    /// </summary>
    public ISet AddObjectToGraph(object o)
    {
      var set = new SortedSet();
      set.Add(o);
      return AddSetToGraph(set);
    }
    /// <summary>
    /// This function takes a set of sdk objects and returns the full object-sub-graph 
    /// that the objects do reference via an asocciation.
    /// The function does not check for broken asociations but it does
    /// detect loops in the object-sub-graph.
    /// </summary>
    public ISet AddSetToGraph(ISet setOfObjects)
    {
      if (m_ClassMetadata == null)
      {
        throw new InvalidOperationException(Messages.AddSetToGraphNoMetadataClass);
      }

      var setRetVal = new HashedSet();
      var todo = new HashedSet();
      foreach (var o in setOfObjects)
      {
        // Every requested object is recorded, even one already processed, so repeated requests
        // remain visible to ObjectsRequestedForDeletion.
        m_ObjectsRequestedForDeletion.Add(o);
        // Objects already reached by an earlier call are neither traversed again nor pushed as
        // roots.
        if (!m_EntitiesProcessed.Contains(o))
        {
          todo.Add(o);
          RootObjects.Push(o);
        }
      }

      // recusively process the object's dependents until we run out of objects
      while (!todo.IsEmpty)
      {
        var entity = PopEntityFromTodoList(todo);
        // The entity is marked processed before its dependents are read, so a cycle that leads
        // back to it is not queued again.
        m_EntitiesProcessed.Add(entity);

        setRetVal.Add(entity);
        Type type = entity.GetInstanceType();
        // The entity is grouped by its instance type, the same type key that GetDependentObjects
        // uses.
        DeleteSubGraph[type].Add(entity);

        // get the dependents
        var setDependentObjects = GetDependentObjects(entity);
        // loop the dependents, for each we will check if it has already been processed to decide whether or not to add to the todo list or the return list
        foreach (object dependent in setDependentObjects)
        {
          if (!m_EntitiesProcessed.Contains(dependent))
          {
            todo.Add(dependent);
          }
        }
      }
      return setRetVal;
    }

    public Stack ObjectsRequestedForDeletion()
    {
      var objectStack = new Stack();
      foreach (object obj in m_ObjectsRequestedForDeletion)
      {
        // Duplicate requests are pushed only once, and because this is a stack, the last
        // first-time request ends up on top.
        if (!objectStack.Contains(obj))
        {
          objectStack.Push(obj);
        }
      }
      return objectStack;
    }


    public ICollection<object> GetObjectsWithReferencesToDeletedObjects()
    {
      ICollection<object> objects = new List<object>();
      foreach (var o in NullableReferenceHandler.Keys)
      {
        // Objects that are deleted themselves need no reference handling, so only surviving
        // referrers are returned.
        if (!m_EntitiesProcessed.Contains(o))
        {
          objects.Add(o);
        }
      }
      return objects;
    }

    public Iesi.Collections.Generic.ISet<IDeleteRule> GetHandlersForObjectWithNullableReferences(object o)
    {
      // The indexer throws for an object that has no registered handlers.
      return NullableReferenceHandler[o];
    }


    #endregion
  }

  public struct DomainObjectReference
  {
    public Type DomainObjectType;
    public string PropertyName;

    public DomainObjectReference(Type domainObjectType, string propertyName)
    {
      this.DomainObjectType = domainObjectType;
      this.PropertyName = propertyName;
    }
  }
}

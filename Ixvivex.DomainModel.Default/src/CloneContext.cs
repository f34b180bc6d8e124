using System;
using System.Collections;
using System.Collections.Generic;
using Ixvivex.Core.Runtime;
using Ixvivex.Core.Utilities;

namespace Ixvivex.DomainModel.Default
{
  /// <summary>
  /// Provides a context information to a <see cref="Cloneable{TCloned}.DeepClone"/> method.
  /// </summary>
  public class CloneContext
  {
    /// <summary>
    /// Keys are matched through the originals' Equals and GetHashCode, not by reference, so
    /// originals that compare equal share one clone.
    /// </summary>
    private readonly IDictionary<object, object> m_ClonedObjects=new Dictionary<object, object>();
    private GetCloneExtendingPropertiesDelegate m_ExtendingPropertiesCollector;
    private CreateCloneExtendingPropertiesDelegate m_ExtendingPropertiesPersistor;

    /// <summary>
    /// Initializes a new instance of the <see cref="CloneContext"/> class.
    /// </summary>
    public CloneContext()
    {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="CloneContext"/> class.
    /// </summary>
    /// <param name="extendingPropertyService">Reference to the <see cref="IExtendingPropertyService"/> implementation to use</param>
    public CloneContext(IExtendingPropertyService extendingPropertyService)
    {
      // The collector and persistor default to reading from the service and writing to the
      // extended properties dictionary; both can be reassigned afterwards.
      ExtendingPropertyService = extendingPropertyService;
      m_ExtendingPropertiesCollector = ReadExtendingPropertiesFromDatabase;
      m_ExtendingPropertiesPersistor = WriteExtendingPropertiesToDictionary;
    }

    /// <summary>
    /// Object registry to keep track of created instances in the course of a <see cref="Cloneable{TCloned}.DeepClone"/> method and for the graph of contained objects.
    /// </summary>
    public IDictionary<object, object> ClonedObjects
    {
      get { return m_ClonedObjects; }
    }

    /// <summary>
    /// Gets or sets the method to acquire extending properties with it's corresponding value for \a object which will be cloned.
    /// </summary>
    public GetCloneExtendingPropertiesDelegate ExtendingPropertiesCollector
    {
      get { return m_ExtendingPropertiesCollector; }
      set { m_ExtendingPropertiesCollector = value; }
    }

    /// <summary>
    /// Gets or sets the method to persist collected extending properties to target object
    /// </summary>
    public CreateCloneExtendingPropertiesDelegate ExtendingPropertiesPersistor
    {
      get { return m_ExtendingPropertiesPersistor; }
      set { m_ExtendingPropertiesPersistor = value; }
    }

    public IExtendingPropertyService ExtendingPropertyService { get; set; }

    /// <summary>
    /// Creates a Clone of instance \a original using method <see cref="Cloneable{TCloned}.DeepClone"/>.
    /// </summary>
    /// <param name="original">Instance to clone</param>
    /// <returns>Cloned instance</returns>
    public virtual object GetOrCreateClone(object original)
    {
      if (original != null)
      {
        // Deep and shallow clones share this registry, so an original shallow-cloned first is
        // returned as that shallow clone on a later deep request, and vice versa.
        if (ClonedObjects.ContainsKey(original))
        {
          return ClonedObjects[original];
        }
        else
        {
          // The original must implement IDeepCloneable or the cast throws. The clone is registered
          // only after DeepClone returns, so later references to the same original reuse it.
          object clone = ((IDeepCloneable)original).DeepClone(this);
          ClonedObjects[original] = clone;
          return clone;
        }
      }
      return null;
    }

    /// <summary>
    /// Creates a Clone of instance \a original using method <see cref="Cloneable{TCloned}.ShallowClone"/>.
    /// </summary>
    /// <param name="original">Instance to clone</param>
    /// <returns>Cloned instance</returns>
    public virtual object GetOrCreateShallowClone(object original)
    {
      if (original != null)
      {
        if (ClonedObjects.ContainsKey(original))
        {
          return ClonedObjects[original];
        }
        else
        {
          object clone = ((IDeepCloneable)original).ShallowClone(this);
          ClonedObjects[original] = clone;
          return clone;
        }
      }
      return null;
    }

    /// <summary>
    /// Collect extending properties with corresponding values from \a cloneable and apply this to \a target.
    /// <example>
    /// DomainObject one = new DomainObject();
    /// IExtendableExtendingPropertyValues extendable1=one;
    /// context.CloneExtendingProperties(one,clone) applies all extended properties with corresponding values from \a one to \a clone.
    /// </example>
    /// </summary>
    /// <param name="cloneable">Instance with extending properties and correpsonding values</param>
    /// <param name="target">Instance to apply extending properties with values</param>
    public void CloneExtendingProperties(IDeepCloneable cloneable, IDeepCloneable target)
    {
      CloneExtendingProperties(cloneable, target, true);
    }

    /// <summary>
    /// Collect extending properties and cloned values from \a cloneable and apply this to \a target.
    /// <example>
    /// DomainObject one = new DomainObject();
    /// IExtendableExtendingPropertyValues extendable1=one;
    /// context.CloneExtendingProperties(one,clone) applies all extended properties and cloned values from \a one to \a clone.
    /// </example>
    /// </summary>
    /// <param name="cloneable">Instance with extending properties and correpsonding values</param>
    /// <param name="target">Instance to apply extending properties and cloned values</param>
    /// <param name="isDeepClone">If the target is a deep or a shallow clone (important in regards of collection clone)</param>
    public void CloneExtendingProperties(IDeepCloneable cloneable, IDeepCloneable target, bool isDeepClone)
    {
      if (cloneable == null)
        throw new ArgumentNullException("cloneable");
      if (target == null)
        throw new ArgumentNullException("target");
      // With either delegate unset, no extending properties reach the target.
      if (ExtendingPropertiesCollector == null || ExtendingPropertiesPersistor == null)
        return;

      IEnumerable<KeyValuePair<IExtendingProperty, object>> collectedProperties =
        ExtendingPropertiesCollector(cloneable);

      var clonedProperties = new List<KeyValuePair<IExtendingProperty, object>>();
      foreach (KeyValuePair<IExtendingProperty, object> pair in collectedProperties)
      {
        //If extending property cannot be copied, just add the property with value null
        if(!CanCopy(pair.Key))
        {
          // A property marked ProhibitCopyAttribute is still passed to the persistor, with a null
          // value, so the target gets the key without the source value.
          clonedProperties.Add(new KeyValuePair<IExtendingProperty, object>(pair.Key, null));
          continue;
        }

        // ShallowCopyAttribute can only downgrade a deep clone to shallow; a shallow clone never
        // becomes deep.
        bool allowDeepCopy = isDeepClone && !IsRestrictedToShallowCopy(pair.Key);

        // Values that are neither IDeepCloneable nor IEnumerable are not passed to the persistor
        // at all.
        if (pair.Value is IDeepCloneable)
        {
          IDeepCloneable value = (IDeepCloneable)pair.Value;

          object clone;
          if (allowDeepCopy)
            clone = GetOrCreateClone(value);
          else
            clone = GetOrCreateShallowClone(value);

          clonedProperties.Add(new KeyValuePair<IExtendingProperty, object>(pair.Key, clone));
        }
        else if (pair.Value is IEnumerable)
        {
          // The result is always a List of clones, whatever collection type the source held;
          // elements that are not IDeepCloneable are dropped.
          var clones = new List<object>();
          foreach (object value in (IEnumerable) pair.Value)
          {
            if (!(value is IDeepCloneable))
              continue;
            object clone;
            if (allowDeepCopy)
              clone = GetOrCreateClone(value);
            else
              clone = GetOrCreateShallowClone(value);

            clones.Add(clone);
          }

          clonedProperties.Add(new KeyValuePair<IExtendingProperty, object>(pair.Key, clones));
        }
      }

      ExtendingPropertiesPersistor(target, clonedProperties);
    }

    private bool CanCopy(IExtendingProperty extendingProperty)
    {
      return !IsExtendingPropertyAttributeSet<ProhibitCopyAttribute>(extendingProperty);
    }

    private bool IsRestrictedToShallowCopy(IExtendingProperty extendingProperty)
    {
      return IsExtendingPropertyAttributeSet<ShallowCopyAttribute>(extendingProperty);
    }

    private bool IsExtendingPropertyAttributeSet<T>(IExtendingProperty extendingProperty) where T : Attribute
    {
      //If there are no custom attributes, the condition is not set
      if (extendingProperty.Attributes == null || extendingProperty.Attributes.Length == 0)
        return false;

      foreach (Attribute attribute in extendingProperty.Attributes)
      {
        if (attribute is T)
          return true;
      }

      return false;
    }

    /// <summary>
    /// Extending properties collector which reads all extending properties holding cloneable objects or collections.
    /// </summary>
    /// <param name="cloneable">Object instance to collect from</param>
    /// <returns>Collection of extending properties with corresponding values</returns>
    public IEnumerable<KeyValuePair<IExtendingProperty, object>> ReadExtendingPropertiesFromDatabase(IDeepCloneable cloneable)
    {
      IList<KeyValuePair<IExtendingProperty, object>> readProperties = new List<KeyValuePair<IExtendingProperty, object>>();

      IExtendingProperty[] properties;
      // Needs ExtendingPropertyService to be set; the parameterless constructor leaves it null.
      if (ExtendingPropertyService.TryGetExtendingProperties(cloneable.GetInstanceType(), out properties))
      {
        foreach (IExtendingProperty extendingProperty in properties)
        {
          object value = extendingProperty.GetValue(cloneable);
          // A null value fails both checks, so properties without a value are skipped.
          if (value is IDeepCloneable || value is IEnumerable)
            readProperties.Add(new KeyValuePair<IExtendingProperty, object>(extendingProperty, value));
        }
      }

      return readProperties;
    }

    /// <summary>
    /// Extending properties persistor which writes properties
    /// and values to the extended properties dictionary.
    /// </summary>
    /// <param name="clone">Instance to persist the properties to.</param>
    /// <param name="extendingProperties">The properties with corresponding values which shall be pesisted.</param>
    public static void WriteExtendingPropertiesToDictionary(IDeepCloneable clone, IEnumerable<KeyValuePair<IExtendingProperty, object>> extendingProperties)
    {
      var persistenceSurrogate = clone as IPropertyExtendable;
      if (persistenceSurrogate == null)
        throw new ArgumentException("Clone does not implement IPropertyExtendable. Cannot persist extending properties to a dictionary for this reason.", "clone");

      foreach (KeyValuePair<IExtendingProperty, object> pair in extendingProperties)
      {
        // Add, not the indexer: per the IDictionary contract, a name already present on the clone
        // makes this throw instead of overwriting.
        persistenceSurrogate.ExtendingPropertyValues.Add(pair.Key.Name, pair.Value);
      }
    }
  }
}

/*
 * Supplies type descriptors for graphical objects that merge the graphical type's properties with
 * those of the logical element behind the instance. All instances of one graphical type share a
 * single cache. Any other type, or a null instance, goes to the provider registered for object,
 * which is fetched on first use and then kept.
 */
namespace Ixvivex.GraphMediator.UI
{
  using System;
  using System.Collections.Generic;
  using System.ComponentModel;

  using Ixvivex.Core.Utilities;

  public class GraphicalTypeDescriptionProvider : TypeDescriptionProvider
  {
    private readonly IDictionary<Type, GraphicalTypeDescriptorCache> m_Cache =
      new Dictionary<Type, GraphicalTypeDescriptorCache>();

    private TypeDescriptionProvider m_BaseProvider;

    protected TypeDescriptionProvider BaseProvider
    {
      get
      {
        if (m_BaseProvider == null)
        {
          m_BaseProvider = TypeDescriptor.GetProvider(typeof(object));
        }

        return m_BaseProvider;
      }
    }

    public override ICustomTypeDescriptor GetTypeDescriptor(Type objectType, object instance)
    {
      if (typeof(IGraphicalObject).IsAssignableFrom(objectType))
      {
        var graphicalObject = (IGraphicalObject)instance;
        if (graphicalObject != null)
        {
          GraphicalTypeDescriptorCache cache;
          // The cache is keyed by graphical type only, so the logical type is taken from the first
          // instance seen. Later instances reuse it even if their logical element has another
          // type.
          if(m_Cache.TryGetValue(objectType, out cache) == false)
          {
            cache = new GraphicalTypeDescriptorCache(objectType, graphicalObject.LogicalElement.GetInstanceType());
            m_Cache[objectType] = cache;
          }
          return new GraphicalTypeDescriptor(cache);
        }
      }

      return BaseProvider.GetTypeDescriptor(objectType, instance);
    }
  }
}

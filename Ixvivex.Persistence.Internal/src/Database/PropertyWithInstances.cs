/*
 * Pairs a property name with a set of instances. As a mutable struct it is copied on assignment,
 * but the copies still share the same ISet reference.
 */
using Iesi.Collections;

namespace Ixvivex.Persistence.Internal.Database
{
  public struct PropertyWithInstances
  {
    private string m_PropertyName;
    private ISet m_Instances;

    public PropertyWithInstances(string propertyName, ISet instances)
    {
      m_PropertyName = propertyName;
      m_Instances = instances;
    }

    public string PropertyName
    {
      get { return m_PropertyName; }
      set { m_PropertyName = value; }
    }

    public ISet Instances
    {
      get { return m_Instances; }
      set { m_Instances = value; }
    }
  }
}

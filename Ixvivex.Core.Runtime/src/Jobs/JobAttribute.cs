/*
 * Extension attribute for jobs that adds a parent and an order index and publishes both through
 * the extension configuration string.
 */
using Ixvivex.Core.Runtime.CodeAnalysis;
using System;

namespace Ixvivex.Core.Runtime.Jobs
{
  [Experimental("Story #16: Jobs Subsystem")]
  public class JobAttribute : ExtensionAttribute
  {
    private int m_OrderIndex;
    private string m_Parent = String.Empty;

    public JobAttribute(string id, string bundleId, string point, Type implementation) : base(id, bundleId, point, implementation)
    {
    }

    public string Parent
    {
      get { return m_Parent; }
      set { m_Parent = value; }
    }

    public int OrderIndex
    {
      get { return m_OrderIndex; }
      set { m_OrderIndex = value; }
    }

    /// <summary>
    /// Parent root with OrderIndex 3 yields root;3. With the default empty parent and index 0 the
    /// string is ;0.
    /// </summary>
    public override string Configuration
    {
      // this string is being split by an extension in JobConfiguration
      get { return String.Format("{0};{1}", m_Parent, OrderIndex); }
    }
  }
}

/*
 * Job configuration filled in from a declaring extension. Configure stores the extension, whose
 * id, name, description and implementation are then forwarded, and parses its configuration string
 * as parent;orderIndex. Configure must run before any forwarding getter is read, since those
 * getters dereference the stored extension. All three XML serialization members throw
 * NotSupportedException, and progress display is always on.
 */
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;
using Ixvivex.Core.Runtime.CodeAnalysis;

namespace Ixvivex.Core.Runtime.Jobs.Advanced
{
	[Experimental("Story #16: Jobs Subsystem")]
  internal sealed class JobConfiguration : IJobConfiguration
  {
    private string m_Parent;
    private int m_OrderIndex;
    private IExtension m_DeclaringExtension;

    public string Id
    {
      get { return m_DeclaringExtension.Id; }
    }

    public string Name
    {
      get { return m_DeclaringExtension.Name; }
    }

    public string DisplayName
    {
      // The display name simply reuses the extension name.
      get { return Name; }
    }

    public string Description
    {
      get { return m_DeclaringExtension.Description; }
    }

    public bool ShowProgress
    {
      get { return true; }
    }

    public string Parent
    {
      get { return m_Parent; }
    }

    public int OrderIndex
    {
      get { return m_OrderIndex; }
    }

    public string Implementation
    {
      get { return m_DeclaringExtension.Implementation; }
    }

    public XmlSchema GetSchema()
    {
      throw new System.NotSupportedException();
    }

    public void ReadXml(XmlReader reader)
    {
      throw new System.NotSupportedException();
    }

    public void WriteXml(XmlWriter writer)
    {
      throw new System.NotSupportedException();
    }

    public IExtension DeclaringExtension
    {
      get { return m_DeclaringExtension; }
    }

    public void Configure(IExtension declaringExtension)
    {
      m_DeclaringExtension = declaringExtension;

      // For JobAttribute output such as root;3, Parent becomes root and OrderIndex becomes 3. An
      // empty parent gives ;3 and so an empty Parent. A string with no semicolon throws on
      // indexing, and a non-numeric index throws in int.Parse.
      string[] configurationStrings = declaringExtension.Configuration.Split(';');
      m_Parent = configurationStrings[0];
      m_OrderIndex = int.Parse(configurationStrings[1]);
    }
  }
}

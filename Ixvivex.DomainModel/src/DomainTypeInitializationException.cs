/*
 * Reports a failure to initialize a domain type and can carry the implementation type involved.
 * When that type is set, Message appends a formatted note that names it. Binary serialization
 * stores the type by its assembly-qualified name and resolves it again on deserialization.
 */
using System;
using System.Runtime.Serialization;
using System.Security.Permissions;
using System.Text;
using Ixvivex.DomainModel.Resources;

namespace Ixvivex.DomainModel
{
	/// <summary>
	/// Summary description for DomainTypeInitializationException.
	/// </summary>
	[Serializable]
	public class DomainTypeInitializationException : Exception
	{
    #region Fields
    private Type m_Implementation;

    #endregion	// Fields

    #region Construction

    public DomainTypeInitializationException() : base()
		{}

    public DomainTypeInitializationException(string message) : base (message)
    {}

    public DomainTypeInitializationException(string message, Exception innerException) : base(message, innerException)
    {}

    /// <summary>
    /// The constructors that take a type chain to the matching base-style constructor and then
    /// record the type, which may still be null.
    /// </summary>
    public DomainTypeInitializationException(Type implementation) : this()
		{
			m_Implementation = implementation;
		}

    public DomainTypeInitializationException(Type implementation, string message) : this(message)
    {
      m_Implementation = implementation;
    }

    public DomainTypeInitializationException(Type implementation, string message, Exception innerException) : this(message, innerException)
		{
			m_Implementation = implementation;
		}

    #endregion

    #region Serialization

    private DomainTypeInitializationException(SerializationInfo info, StreamingContext context) : base (info, context)
    {
      // Type.GetType returns null when the stored name cannot be resolved, so Implementation may
      // come back null after deserialization.
      string implementationName = info.GetString("Implementation");
      if (implementationName != null)
        m_Implementation = Type.GetType(implementationName);
    }

    [SecurityPermission(SecurityAction.Demand, SerializationFormatter=true)]
    public override void GetObjectData(SerializationInfo info, StreamingContext context)
    {
      base.GetObjectData (info, context);
      // Stores the assembly-qualified name, or null when no type is set, under the same
      // "Implementation" key that the deserialization constructor reads.
      info.AddValue("Implementation", m_Implementation != null ? m_Implementation.AssemblyQualifiedName : null);
    }

    #endregion	// Serialization

    #region Properties

    public Type Implementation
    {
      get { return m_Implementation; }
    }

    public override string Message
    {
      get
      {
        if (m_Implementation == null)
          return base.Message;
        else
        {
          StringBuilder builder = new StringBuilder(base.Message);
          // Appends the resource-formatted type text directly after the base message, with no
          // separator added here.
          builder.AppendFormat(Messages.DomainTypeExceptionMessageFMT, m_Implementation);
          return builder.ToString();
        }
      }
    }

    #endregion	// Properties
  }
}

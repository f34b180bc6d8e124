/*
 * Carries the source, destination and edge objects of a connect or reconnect request, plus extra
 * named values stored as parameters by id. The indexer reads a value back and reports an unknown
 * id as IndexOutOfRangeException.
 */
namespace Ixvivex.GraphMediator.UI
{
  using System;
  using System.Collections.Generic;

  using Ixvivex.Core.Runtime.Parameterization;
  using Ixvivex.GraphMediator.UI.Resources;

  public class ConnectArguments
  {
    private readonly IDictionary<string, IParameter> m_Parameters = new Dictionary<string, IParameter>();

    public ConnectArguments(object source, object destiation, object edge)
    {
      Source = source;
      Destiation = destiation;
      Edge = edge;
    }

    public object Source { get; private set; }

    public object Destiation { get; private set; }

    public object Edge { get; private set; }

    private IDictionary<string, IParameter> Parameters
    {
      get { return m_Parameters; }
    }

    /// <summary>
    /// Dictionary.Add throws on an id already present, so each id can be added only once.
    /// </summary>
    public void AddParameter(string id, object value)
    {
      Parameters.Add(id, new Parameter(id, value));
    }

    public bool ContainsParameter(string id)
    {
      return Parameters.ContainsKey(id);
    }

    public object this[string id]
    {
      get
      {
        if (ContainsParameter(id) == false)
        {
          throw new IndexOutOfRangeException(
            string.Format(Messages.ConnectArgumentsParameterNotFoundFMT, id));
        }

        return Parameters[id].Value;
      }
    }
  }
}

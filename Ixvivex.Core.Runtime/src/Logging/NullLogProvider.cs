/*
 * Log provider that returns the same shared NullLog from every GetLogger overload, ignoring name,
 * type and repository.
 */
using System;

namespace Ixvivex.Core.Runtime.Logging
{
  public sealed class NullLogProvider : ILogProvider
  {
    private static readonly NullLog m_NullLog = new NullLog();

    public ILog GetLogger(string name)
    {
      return m_NullLog;
    }

    public ILog GetLogger(string name, string repository)
    {
      return m_NullLog;
    }

    public ILog GetLogger(Type type)
    {
      return m_NullLog;
    }

    public ILog GetLogger(Type type, string repository)
    {
      return m_NullLog;
    }
  }
}

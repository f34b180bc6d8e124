/*
 * Diagnostic log singleton that discards everything: AddCore returns one shared placeholder
 * message, so nothing is ever recorded. The instance is created on the first read of Instance.
 * Dispose does nothing, so any holder of the shared instance can dispose it without affecting
 * others.
 */
using System;
using System.Collections.Generic;

namespace Ixvivex.Core.Runtime.Logging
{
  public sealed class NullDiagnosticLog : DiagnosticLogBase, IDisposable
  {
    private NullDiagnosticLog()
    {
    }

    public static NullDiagnosticLog Instance
    {
      get { return m_LazyInstance ?? (m_LazyInstance = new NullDiagnosticLog()); }
    }

    public override string Identifier
    {
      get { return "<null diagnostic log>"; }
    }

    protected override IDiagnosticMessage AddCore(ILogCode code, string details, IEnumerable<ILogReference> references)
    {
      return m_NullDiagnosticMessage;
    }

    public void Dispose()
    {
      // this object is a singleton, so dispose is a no-op
    }

    private static NullDiagnosticLog m_LazyInstance;
    private static readonly IDiagnosticMessage m_NullDiagnosticMessage = new NullDiagnosticMessage();

    private sealed class NullDiagnosticMessage : IDiagnosticMessage
    {
      /// <summary>
      /// Never assigned, so the timestamp is always DateTime.MinValue.
      /// </summary>
      private readonly DateTime m_TimeStamp;

      public ILogCode Code
      {
        // A new Info code with an empty identifier is created on each read.
        get { return new LogCode(String.Empty, Severity.Info); }
      }

      public int Index
      {
        get { return 0; }
      }

      public IEnumerable<ILogReference> References
      {
        // Each read returns a fresh empty array, so callers enumerating references get nothing.
        get { return new ILogReference[0]; }
      }

      public string Details
      {
        get { return String.Empty; }
      }

      public DateTime TimeStamp
      {
        get { return m_TimeStamp; }
      }
    }
  }
}

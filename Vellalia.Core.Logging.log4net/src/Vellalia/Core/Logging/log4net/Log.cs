/*
 * Sends leveled log calls to log4net loggers. The non-generic overloads choose a logger by the
 * given type, or by the fixed name "default" when the type is null. The generic overloads always
 * use the type argument. Every call first checks the disposed flag, so after Dispose each method
 * throws ObjectDisposedException.
 */
using System;
using Vellalia.Core.Logging;
using log4net;

namespace Vellalia.Core.Logging.log4net
{
  public class Log : ILog, IDisposable
  {
    /// <summary>
    /// Logger name used whenever a caller passes no context type, so all such messages share one
    /// log4net logger.
    /// </summary>
    private const string DefaultContext = "default";
    /// <summary>
    /// Set by Dispose and never cleared; every logging method checks it first.
    /// </summary>
    private bool m_Disposed;

    /// <summary>
    /// Looks the logger up on every call instead of caching it. For example, context typeof(Foo)
    /// selects the logger named after Foo's full type name, and null selects "default".
    /// </summary>
    public void Debug(string message, Type context = null, Exception exception = null,
      params object[] properties)
    {
      EnsureNotDisposed();
      if (context != null)
        LogManager.GetLogger(context).Debug(message, exception);
      else
        LogManager.GetLogger(DefaultContext).Debug(message, exception);
    }

    /// <summary>
    /// Takes the context from the generic argument, so unlike the overload above there is no
    /// fallback to the default logger.
    /// </summary>
    public void Debug<TContext>(string message, Exception exception = null,
      params object[] properties)
    {
      EnsureNotDisposed();
      LogManager.GetLogger(typeof(TContext)).Debug(message, exception);
    }

    /// <summary>
    /// Info, Warn, Error and Fatal below follow the Debug pattern, each writing at its own log4net
    /// level; a null exception is passed through unchanged.
    /// </summary>
    public void Info(string message, Type context = null, Exception exception = null,
      params object[] properties)
    {
      EnsureNotDisposed();
      if (context != null)
        LogManager.GetLogger(context).Info(message, exception);
      else
        LogManager.GetLogger(DefaultContext).Info(message, exception);
    }

    public void Info<TContext>(string message, Exception exception = null,
      params object[] properties)
    {
      EnsureNotDisposed();
      LogManager.GetLogger(typeof(TContext)).Info(message, exception);
    }

    public void Warn(string message, Type context = null, Exception exception = null,
      params object[] properties)
    {
      EnsureNotDisposed();
      if (context != null)
        LogManager.GetLogger(context).Warn(message, exception);
      else
        LogManager.GetLogger(DefaultContext).Warn(message, exception);
    }

    public void Warn<TContext>(string message, Exception exception = null,
      params object[] properties)
    {
      EnsureNotDisposed();
      LogManager.GetLogger(typeof(TContext)).Warn(message, exception);
    }

    public void Error(string message, Type context = null, Exception exception = null,
      params object[] properties)
    {
      EnsureNotDisposed();
      if (context != null)
        LogManager.GetLogger(context).Error(message, exception);
      else
        LogManager.GetLogger(DefaultContext).Error(message, exception);
    }

    public void Error<TContext>(string message, Exception exception = null,
      params object[] properties)
    {
      EnsureNotDisposed();
      LogManager.GetLogger(typeof(TContext)).Error(message, exception);
    }

    public void Fatal(string message, Type context = null, Exception exception = null,
      params object[] properties)
    {
      EnsureNotDisposed();
      if (context != null)
        LogManager.GetLogger(context).Fatal(message, exception);
      else
        LogManager.GetLogger(DefaultContext).Fatal(message, exception);
    }

    /// <summary>
    /// Highest level; like the others, it throws if called after Dispose.
    /// </summary>
    public void Fatal<TContext>(string message, Exception exception = null,
      params object[] properties)
    {
      EnsureNotDisposed();
      LogManager.GetLogger(typeof(TContext)).Fatal(message, exception);
    }

    /// <summary>
    /// Reports the runtime type's full name, so a subclass appears under its own name.
    /// </summary>
    private void EnsureNotDisposed()
    {
      if (m_Disposed)
        throw new ObjectDisposedException(GetType().FullName);
    }

    /// <summary>
    /// Only sets the flag and releases no log4net resources; a second call changes nothing.
    /// </summary>
    public void Dispose()
    {
      m_Disposed = true;
    }
  }
}

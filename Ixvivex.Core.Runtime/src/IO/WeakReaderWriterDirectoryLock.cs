using System;
using System.Diagnostics;
using System.IO;
using System.Text;
using System.Threading;
using Ixvivex.Core.Runtime.Logging;
using Ixvivex.Core.Runtime.Resources;

namespace Ixvivex.Core.Runtime.IO
{
  /// <summary>
  /// Provides reader/writer synchronization over a single directory path.
  /// This lock will guarantee that file system level synchronization uses
  /// the following rules :
  /// 
  /// 1) readers can always read
  /// 2) files can have only one writer at a time
  /// 3) reads will never block during writer locking
  /// 4) there will be never more than one writer
  ///    at a given moment, however there may be multiple
  ///    writers trying to become the current writer at
  ///    the same time, however all of them will fail but one,
  ///    because there can be only one lock on a file.
  /// 
  /// Of course the above rules do not guarantee consistent data,
  /// but can be seen as a guarantee that the data will always be
  /// valid.
  /// </summary>
  public sealed class WeakReaderWriterDirectoryLock : IDisposable
  {
    private const string DirectoryLockFilename = "directory.lock";
    /// <summary>
    /// With 100 attempts and 100 ms between them, an operation waits about 9.9 seconds (99 pauses)
    /// before the last failure is rethrown.
    /// </summary>
    private const int m_DefaultMaximumAttemptsToRepeatFileActions = 100;
    private const int m_DefaultMillisecondsBeforeRepeatingFileAction = 100;
    private const int m_DefaultBufferSize = 1;
    private const bool m_DefaultUseAsync = false;
    private readonly string m_Path;
    private readonly ReaderWriterDirectoryAccess m_Access;
    private readonly ILogProvider m_LogProvider;
    private readonly string m_LoggerName;

    private bool m_Initialized;
    private FileStream m_WriterLock;
    private bool m_Disposed;
    private ILog m_Log;

    /// <summary>
    /// Touches nothing on disk; the writer lock is first attempted by the first call that needs it.
    /// </summary>
    public WeakReaderWriterDirectoryLock(string path, ReaderWriterDirectoryAccess access, ILogProvider logProvider, string loggerName)
    {
      m_Path = path;
      m_Access = access;
      m_LogProvider = logProvider;
      m_LoggerName = loggerName;
    }

    public bool HasWriteLock
    {
      get
      {
        EnsureInitialized();
        return m_WriterLock != null;
      }
    }

    private ILog Log
    {
      get { return m_Log ?? (m_Log = m_LogProvider.GetLogger(m_LoggerName)); }
    }

    public bool TryRead(string relativeFilename, out byte[] content)
    {
      EnsureInitialized();

      string filename = Path.Combine(m_Path, relativeFilename);
      if (!File.Exists(filename))
      {
        content = null;
        return false;
      }

      var fileContent = new byte[0];
      // A file removed after the existence check raises FileNotFoundException, which is an
      // IOException, so it is retried and finally rethrown.
      bool result = TryRepeatedFileAction(() => { fileContent = File.ReadAllBytes(filename); }, filename);

      content = fileContent;
      return result;
    }

    /// <summary>
    /// Only IOException is retried; other exceptions escape at once. Returns true on success and
    /// rethrows after the last attempt rather than returning false.
    /// </summary>
    private bool TryRepeatedFileAction(Action action, string informalFilename)
    {
      int attemptCount = 0;
      while (attemptCount < m_DefaultMaximumAttemptsToRepeatFileActions)
      {
        try
        {
          action();
          return true;
        }
        catch (IOException ex)
        {
          if (Log.IsDebugEnabled)
          {
            // attemptCount is zero-based here, so the first failure logs "attempt 0 of 100".
            Log.DebugFormat("Failed to perform operation on file {0} (attempt {1} of {2}, {3}).", informalFilename, attemptCount, m_DefaultMaximumAttemptsToRepeatFileActions, ex);
          }

          attemptCount++;
          if (attemptCount >= m_DefaultMaximumAttemptsToRepeatFileActions)
          {
            Log.ErrorFormat("Failed to perform operation on file {0} (giving up after {1} attempts, last attempt resulted in exception {2}).", informalFilename, m_DefaultMaximumAttemptsToRepeatFileActions, ex);
            throw;
          }

          Thread.Sleep(m_DefaultMillisecondsBeforeRepeatingFileAction);
        }
      }
      return false;
    }

    private void EnsureInitialized()
    {
      // One attempt per instance: if another owner holds the lock, this instance stays reader-only
      // for its lifetime. A PlatformRuntimeException from creating the directory leaves
      // m_Initialized false, so the next call tries again.
      if (!m_Initialized)
      {
        CreateWriterLock();
        m_Initialized = true;
      }
    }

    private void CreateWriterLock()
    {
      string writerLockFilename = GetWriterLockFilename();
      try
      {
        EnsureDirectoryExists();
        // FileShare.Read lets readers open the lock file but makes a second writer's open fail
        // with IOException, so only one holder exists. FileMode.Create also overwrites a leftover
        // file.
        m_WriterLock = new FileStream(writerLockFilename, FileMode.Create, FileAccess.Write, FileShare.Read);

        Process process = Process.GetCurrentProcess();
        Thread thread = Thread.CurrentThread;
        // Records "processId,threadId" and then "processName,threadName" for whoever inspects the
        // lock file; an unnamed thread leaves the last field empty.
        byte[] content = Encoding.UTF8.GetBytes(String.Format("{0},{1}{2}{3},{4}", process.Id, thread.ManagedThreadId, Environment.NewLine, process.ProcessName, thread.Name));
        m_WriterLock.Write(content, 0, content.Length);
        m_WriterLock.Flush();
      }
      catch (IOException ex)
      {
        // this is actually not an error, since this directory may as well
        // be locked by another reader/writer
        if (Log.IsDebugEnabled)
        {
          Log.DebugFormat("Failed to lock directory {0} for writing ({1}).", m_Path, ex.Message);
        }
      }
    }

    private string GetWriterLockFilename()
    {
      return Path.Combine(m_Path, DirectoryLockFilename);
    }

    public bool TryWrite(string relativeFilename, Func<byte[]> serializeContentAction)
    {
      EnsureInitialized();

      if (!HasWriteLock)
      {
        return false;
      }

      string filename = Path.Combine(m_Path, relativeFilename);
      return TryRepeatedFileAction(() =>
      {
        // The serializer runs before the file is opened and truncated, so its failure leaves the
        // old contents in place; it may be called once per attempt, and its own exceptions are not
        // retried. FileShare.None makes concurrent readers fail and retry until the write ends.
        byte[] content = serializeContentAction();
        using (var stream = new FileStream(filename, FileMode.Create, FileAccess.Write, FileShare.None, m_DefaultBufferSize, m_DefaultUseAsync))
        {
          stream.Write(content, 0, content.Length);
        }
      }, filename);
    }

    public bool TryWrite(string relativeFilename, byte[] content)
    {
      EnsureInitialized();

      if (!HasWriteLock)
      {
        return false;
      }

      string filename = Path.Combine(m_Path, relativeFilename);
      return TryRepeatedFileAction(() =>
      {
        using (var stream = new FileStream(filename, FileMode.Create, FileAccess.Write, FileShare.None, m_DefaultBufferSize, m_DefaultUseAsync))
          stream.Write(content, 0, content.Length);
      }, filename);
    }

    private void EnsureDirectoryExists()
    {
      if (!Directory.Exists(m_Path))
      {
        try
        {
          Directory.CreateDirectory(m_Path);
        }
        catch (IOException e)
        {
          throw new PlatformRuntimeException(Messages.EnsureDirectoryExistsFailed, e);
        }
        catch (UnauthorizedAccessException e)
        {
          throw new PlatformRuntimeException(Messages.EnsureDirectoryExistsFailed, e);
        }
        catch (ArgumentException e)
        {
          throw new PlatformRuntimeException(Messages.EnsureDirectoryExistsFailed, e);
        }
      }
    }

    public void Initialize()
    {
      EnsureInitialized();
    }

    public void Dispose()
    {
      Dispose(true);
      GC.SuppressFinalize(this);
    }

    /// <summary>
    /// The finalizer path only marks the object disposed; the lock stream is released by its own
    /// finalizer.
    /// </summary>
    private void Dispose(bool disposing)
    {
      if (!m_Disposed)
      {
        if (disposing)
        {
          RemoveWriterLock();
        }
        m_Disposed = true;
      }
    }

    ~WeakReaderWriterDirectoryLock()
    {
      Dispose(false);
    }

    private void RemoveWriterLock()
    {
      if (m_WriterLock != null)
      {
        // Closed before the delete because the open handle does not allow deletion. A failed
        // delete is only logged; the leftover file does not block the next writer.
        m_WriterLock.Close();
        m_WriterLock = null;

        try
        {
          File.Delete(GetWriterLockFilename());
        }
        catch (IOException e)
        {
          if (Log.IsDebugEnabled)
          {
            Log.DebugFormat("Failed to remove writer lock from directory {0} ({1}).", m_Path, e.Message);
          }
        }
      }
    }

    /// <summary>
    /// Deletes the file with the given filename. Returns true if it was removed from the file system.
    /// This function will always return false if there is no write lock on the directory or if the
    /// file does not exist.
    /// </summary>
    public bool Delete(string relativeFilename)
    {
      string filename = Path.Combine(m_Path, relativeFilename);
      // No retry here; exceptions from File.Delete propagate. HasWriteLock makes the one-time lock
      // attempt if it is still due.
      if (HasWriteLock && File.Exists(filename))
      {
        File.Delete(filename);
        return true;
      }
      return false;
    }
  }
}

/*
 * Holds a file open as a stream for as long as the object lives, so the operating system's sharing
 * rules keep other openers out. The lock level selects read-write or read-only access. Dispose and
 * Close both release the stream, and the finalizer releases nothing itself.
 */
using System;
using System.IO;
using Ixvivex.Core.Runtime.Resources;

namespace Ixvivex.Core.Runtime.IO
{
  public class FileLock : IDisposable
  {
    private Stream m_FileStream;
    private readonly object m_Lock = new object();

    public FileLock(string filePath, FileLockLevel level)
    {
      FileAccess access = TranslateFileLockLevelIntoFileAccess(level);
      lock (m_Lock)
      {
        if (!File.Exists(filePath))
        {
          throw new ArgumentException("No file found for the provided filename.", "filePath");
        }
        try
        {
          // Without an explicit share mode this FileStream shares FileShare.Read, so others may
          // still read the file but not write it.
          m_FileStream = new FileStream(filePath, FileMode.Open, access);
        }
        catch (IOException e)
        {
          // Only IOException, such as a sharing violation, is wrapped; other failures such as
          // UnauthorizedAccessException pass through unchanged.
          throw new FileLockException(Messages.FileLockFailed, e);
        }
      }
    }

    private static FileAccess TranslateFileLockLevelIntoFileAccess(FileLockLevel level)
    {
      switch (level)
      {
        case FileLockLevel.SelfWriting:
          return FileAccess.ReadWrite;
        case FileLockLevel.OthersMayRead:
          return FileAccess.Read;
        default:
          throw new InvalidOperationException("Unhandled value of FileLockLevel detected.");
      }
    }

    ~FileLock()
    {
      Dispose(false);
    }

    public void Dispose()
    {
      Dispose(true);
    }

    public void Close()
    {
      Dispose(true);
    }

    protected virtual void Dispose(bool disposing)
    {
      // During finalization the stream is left to its own finalizer rather than touched here.
      if (!disposing)
      {
        return;
      }

      lock (m_Lock)
      {
        try
        {
          if (m_FileStream == null)
          {
            return;
          }

          m_FileStream.Close();
        }
        finally
        {
          // Clearing the field in finally turns later Dispose or Close calls into no-ops, even if
          // Close threw.
          m_FileStream = null;
        }
      }
    }
  }
}

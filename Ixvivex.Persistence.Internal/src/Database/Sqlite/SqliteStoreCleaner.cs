/*
 * Decides whether a SQLite database needs VACUUM and whether it can be done, then runs it through
 * the executor delegate the store supplies. CleanDatabase logs the file size and compares the
 * share of free pages with the threshold. It then checks the temporary folder for free space and
 * returns true only when VACUUM was issued; a refused vacuum is logged as a warning.
 */
using System;
using System.IO;
using Ixvivex.Core.Runtime;
using Ixvivex.Core.Utilities;
using Ixvivex.UI.WinForms.Utilities;

namespace Ixvivex.Persistence.Internal.Database.Sqlite
{
  internal class SqliteStoreCleaner
  {
    /// <summary>
    /// Share of free pages above which a vacuum is needed.
    /// </summary>
    internal const double DatabaseDefragmentationRatioThreshold = 0.15;

    private readonly INHibernateStore m_SqLiteStore;
    private readonly Action<string> m_ExecuteSqlStatementWithoutTransaction;
    private readonly ILog m_Log;

    public SqliteStoreCleaner(
      INHibernateStore sqLiteStore,
      ILog log,
      Action<string> executeSqlStatementWithoutTransaction)
    {
      if (sqLiteStore == null)
      {
        throw new ArgumentNullException("sqLiteStore");
      }

      if (log == null)
      {
        throw new ArgumentNullException("log");
      }

      if (executeSqlStatementWithoutTransaction == null)
      {
        throw new ArgumentNullException("executeSqlStatementWithoutTransaction");
      }

      m_SqLiteStore = sqLiteStore;
      m_ExecuteSqlStatementWithoutTransaction = executeSqlStatementWithoutTransaction;
      m_Log = log;
    }

    public bool CleanDatabase()
    {
      LogDatabaseFileInfo();

      if (NeedVacuumDatabase())
      {
        string cantVacuumDatabaseMessage;
        if (CanVacuumDatabase(out cantVacuumDatabaseMessage))
        {
          m_Log.InfoFormat("Clean up database...");
          m_ExecuteSqlStatementWithoutTransaction("VACUUM;");
          m_Log.InfoFormat("Clean up database done.");

          return true;
        }
        else
        {
          m_Log.WarnFormat("Failed to cleanup database: {0}", cantVacuumDatabaseMessage);
        }
      }

      return false;
    }

    private bool NeedVacuumDatabase()
    {
      // The unboxing casts require both scalar results to be boxed longs.
      long pageCount = (long) m_SqLiteStore.ExecuteSqlScalar("PRAGMA page_count;");
      long freeListCount = (long) m_SqLiteStore.ExecuteSqlScalar("PRAGMA freelist_count;");
      
      // A page count of zero is treated as one, so the ratio stays finite.
      if (pageCount == 0)
      {
        pageCount = 1;
      }

      // Example: 1000 pages with 200 free give 0.2, above 0.15, so a vacuum is needed; with
      // exactly 150 free the ratio equals the threshold and no vacuum is done.
      return ((double) freeListCount / (double) pageCount) > DatabaseDefragmentationRatioThreshold;
    }

    private bool CanVacuumDatabase(out string message)
    {
      FileInfo databaseFileInfo;
      if (TryGetDatabaseFileInfo(out databaseFileInfo))
      {
        // The temporary folder is checked because VACUUM writes a temporary copy of the database
        // while it rebuilds.
        return HasEnoughFreeDiskSpaceOnPath(databaseFileInfo, Path.GetTempPath(), out message);
      }
      
      message = "Failed to get database file info";
      return false;
    }

    private bool HasEnoughFreeDiskSpaceOnPath(FileInfo databaseFileInfo, string path, out string message)
    {
      message = null;

      long freeDiskSpace;
      if (TryGetFreeDiskSpace(path, out freeDiskSpace))
      {
        // Free space must exceed twice the file size, so a 500 MB file needs more than 1000 MB
        // free.
        var recommendedFreeDiskSpace = 2 * databaseFileInfo.Length;

        if (freeDiskSpace - recommendedFreeDiskSpace > 0)
        {
          return true;
        }
        
        message = string.Format("Not enough free disk space on '{0}' to cleanup database. Required: {1}, Available: {2}",
                                path, recommendedFreeDiskSpace, freeDiskSpace);
      }
      else
      {
        message = string.Format("Unable to resolve free disk space for '{0}'", path);
      }

      return false;
    }

    /// <summary>
    /// Virtual, so a subclass can supply the free space figure itself.
    /// </summary>
    protected virtual bool TryGetFreeDiskSpace(string path, out long freeDiskSpace)
    {
      return FileHelper.TryGetTotalFreeDiskSpace(path, out freeDiskSpace);
    }

    private bool TryGetDatabaseFileInfo(out FileInfo databaseFileInfo)
    {
      databaseFileInfo = null;

      // The path comes from the configuration's connection string, not from the Authentication.
      // Without a configuration or a parsable path, this reports failure.
      if (m_SqLiteStore.Configuration != null)
      {
        string path;
        if (SqliteStore.TryGetDatabaseFileFromConnectionString(m_SqLiteStore.Configuration.ConnectionString, out path))
        {
          databaseFileInfo = new FileInfo(path);
        }
      }

      return databaseFileInfo != null;
    }

    private void LogDatabaseFileInfo()
    {
      FileInfo fileInfo;

      if (TryGetDatabaseFileInfo(out fileInfo))
      {
        // FileInfo.Length throws for a file that does not exist, so the error is logged here
        // instead of being passed on.
        try
        {
          m_Log.InfoFormat("Database: {0} ({1})", fileInfo.FullName, StringUtils.HumanReadableMemory(fileInfo.Length));
        }
        catch (Exception e)
        {
          m_Log.ErrorFormat(string.Format("Cannot open {0}.", fileInfo.FullName), e);
        }
      }
    }
  }
}

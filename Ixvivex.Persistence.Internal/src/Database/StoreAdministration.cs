/*
 * Resolves database file names to full paths and reads SQL script files. PrepareDatabaseFilename
 * is the shared step for the stores and their administrations: it places a bare name in the
 * configured default folder, creates the folder if needed and adds the default extension. Log and
 * PlatformConfiguration are fetched from ServiceRegistry on first use and cached.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using Ixvivex.Core.Runtime;
using Ixvivex.Core.Utilities;

namespace Ixvivex.Persistence.Internal.Database
{
  public class StoreAdministration
  {
    private ILog m_LazyLog;
    private IPlatformConfiguration m_LazyPlatformConfiguration;

    protected ILog Log
    {
      // The logger is always named after NHibernateStoreAdministration, whatever the subclass.
      get { return m_LazyLog ?? (m_LazyLog = ServiceRegistry.Instance.GetService<ILogProvider>().GetLogger(typeof(NHibernateStoreAdministration))); }
    }

    protected IPlatformConfiguration PlatformConfiguration
    {
      get { return m_LazyPlatformConfiguration ?? (m_LazyPlatformConfiguration = ServiceRegistry.Instance.GetService<IPlatformConfiguration>()); }
    }

    public virtual string PrepareDatabaseFilename(string filename)
    {
      if (string.IsNullOrEmpty(filename))
      {
        throw new StringArgumentException("filename");
      }

      string directory;
      directory = Path.GetDirectoryName(filename);
      // Only a name without a directory part is moved to the default folder; a relative path such
      // as sub\shop keeps its relative directory.
      if (string.IsNullOrEmpty(directory))
      {
        if (PersistenceConfigurableSettings.SaveDatabasesInMyDocuments)
        {
          if (!string.IsNullOrEmpty(PersistenceConfigurableSettings.GetMyDocumentsSubDirectory))
          {
            directory = Utils.ApplicationDocumentPath(PersistenceConfigurableSettings.GetMyDocumentsSubDirectory);
          }
          else
          {
            directory = Utils.ApplicationDocumentPath();
          }
        }
        else
        {
          directory = PlatformConfiguration.LocalUserProductAppDataPath;
        }

        filename = Path.Combine(directory, filename);
      }

      if (!Directory.Exists(directory))
      {
        if (Log.IsDebugEnabled)
        {
          Log.DebugFormat(CultureInfo.InvariantCulture, "Directory '{0}' does not exist, so creating it.", directory);
        }
        Directory.CreateDirectory(directory);
      }

      // Example: "shop" with SaveDatabasesInMyDocuments off becomes
      // Path.Combine(LocalUserProductAppDataPath, "shop") plus the default extension, while
      // "C:\Data\shop.db" keeps its name.
      if (string.IsNullOrEmpty(Path.GetExtension(filename)))
      {
        filename = filename + PersistenceConfigurableSettings.GetDefaultDatabaseFileExtension;
      }

      return filename;
    }

    protected IEnumerable<string> ReadSqlStatementsFromFile(string filename)
    {
      if (!File.Exists(filename))
      {
        throw new ArgumentException("Provided filename does not exist.", "filename");
      }

      // FileShare.None opens the script exclusively, so opening fails while another handle holds
      // it.
      using (var fs = new FileStream(filename, FileMode.Open, FileAccess.Read, FileShare.None))
      using (var sr = new StreamReader(fs))
      {
        // Splits only at a semicolon directly followed by Environment.NewLine and trims each part.
        // On Windows "A;\r\nB;\r\n" gives A and B, while a final "B;" with no line break keeps its
        // semicolon.
        return sr.ReadToEnd()
                 .Split(new[] {";" + Environment.NewLine},
                        StringSplitOptions.RemoveEmptyEntries)
                 .Select(s => s.Trim())
                 .ToList();
      }
    }

    public void EnsureDirectoryExists(string localDatabaseFilename)
    {
      string path = Path.GetDirectoryName(localDatabaseFilename);
      if (path != null)
      {
        var directoryInfo = new DirectoryInfo(path);
        if (!directoryInfo.Exists)
        {
          directoryInfo.Create();
        }
      }
    }

    public string GetRealDatabaseFilename(string database)
    {
      return PrepareDatabaseFilename(database);
    }

    public bool DatabaseExists(string database)
    {
      // Preparing the name can also create the directory as a side effect, even when the file does
      // not exist.
      return new FileInfo(PrepareDatabaseFilename(database)).Exists;
    }
  }
}

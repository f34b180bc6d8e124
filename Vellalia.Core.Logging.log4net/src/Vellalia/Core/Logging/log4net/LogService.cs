/*
 * Configures log4net from the given XML file first, then stores a new Log as the shared default
 * and returns it.
 */
using System.IO;
using Vellalia.Core.Logging;
using log4net.Config;

namespace Vellalia.Core.Logging.log4net
{
  public class LogService : ILogService
  {
    public ILog InitializeDefault(FileInfo configFile)
    {
      XmlConfigurator.Configure(configFile);
      global::Vellalia.Core.Logging.Log.DefaultLog = new Log();

      return global::Vellalia.Core.Logging.Log.DefaultLog;
    }
  }
}

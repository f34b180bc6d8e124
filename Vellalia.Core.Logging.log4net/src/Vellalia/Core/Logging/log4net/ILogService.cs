/*
 * Sets up logging from a configuration file and returns the default log.
 */
using System.IO;
using Vellalia.Core.Logging;

namespace Vellalia.Core.Logging.log4net
{
  public interface ILogService
  {
    ILog InitializeDefault(FileInfo configFile);
  }
}

/*
 * Paces retries after Drive API errors: a 403 causes a 100 ms sleep until this instance's limit is
 * used up, then a ServiceTimeoutException; any other error is rethrown.
 */
using System;
using System.Runtime.CompilerServices;
using System.Threading;
using Vellalia.Shared.FileHandling.Exceptions;
using log4net;
using Google;

namespace Vellalia.Shared.FileHandling.Storages.GoogleDrive
{
  internal class GoogleDriveRepeatHandler
  {
    // add log4net ILog instance
    private readonly Lazy<ILog> m_Log = new Lazy<ILog>(() => LogManager.GetLogger("GoogleDriveRepeatHandler"));

    int m_MaxRepeats;
    /// <summary>
    /// Counts every 403 this instance sees and is never reset, so maxRepeats 2 lets two 403s pass
    /// and throws on the third.
    /// </summary>
    int m_Repeats;

    public GoogleDriveRepeatHandler(int maxRepeats)
    {
      m_MaxRepeats = maxRepeats;
      m_Repeats = 0;
    }

    public void WaitIfUsageLimitExceeded(GoogleApiException e, [CallerMemberName] string source = null)
    {
      // error 403: Limit reached per 100 seconds per user, wait shortly and retry
      if (e.Error.Code == 403)
      {
        if (m_MaxRepeats > m_Repeats)     // retry a maximum of <maxrepeats>
        {
          Thread.Sleep(100); m_Repeats++;
          m_Log.Value.Info($"Usage limit reached per unit of time: {source} {m_Repeats}. repetition");
        }
        else
          throw new ServiceTimeoutException(StorageType.GoogleDrive, e.Error.Message);
      }
      else
        throw e;
    }
  }
}

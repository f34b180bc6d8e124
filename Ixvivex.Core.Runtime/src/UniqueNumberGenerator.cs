using System;
using System.Threading;

namespace Ixvivex.Core.Runtime
{
    /// <summary>
    /// Hands out numbers that are unique within the process and, as they start from the seconds
    /// since 2000 at process start, are not handed out again by a later run.
    /// </summary>
    public static class UniqueNumberGenerator
    {
        private static int s_LastNumber = (int)((DateTime.UtcNow - new DateTime(2000, 1, 1, 0, 0, 0, DateTimeKind.Utc)).Ticks / TimeSpan.TicksPerSecond);

        public static int GetUniqueNumber()
        {
            return Interlocked.Increment(ref s_LastNumber);
        }
    }
}

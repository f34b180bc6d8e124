using System;

namespace Ixvivex.Core.Runtime.Progress
{
    /// <summary>
    /// Suppresses the display of the application progress until disposed.
    /// </summary>
    public interface IApplicationProgressSuppressor : IDisposable
    {
    }
}

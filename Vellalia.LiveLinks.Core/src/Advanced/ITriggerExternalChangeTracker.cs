/*
 * Disposable object whose only member besides Dispose is the Notify event.
 */
using System;

namespace Vellalia.LiveLinks.Advanced
{
  public interface ITriggerExternalChangeTracker : IDisposable
  {
    event EventHandler Notify;
  }
}
